// The phone stand-in's console: `--url U` launches the app with U as its intent's url extra; each
// line of standard input is one command (see README), and the screen is printed after each.
using System;

namespace PhoneStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int at = Array.IndexOf(args, "--url");
            var phone = new Phone();
            Console.Write(phone.Launch(at >= 0 && at + 1 < args.Length ? args[at + 1] : null));
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length == 0) continue;
                try
                {
                    Console.Write(phone.Run(line));
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
        }
    }
}
