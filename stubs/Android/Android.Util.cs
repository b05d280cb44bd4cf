// Stand-in for Mono.Android's Android.Util: the log goes to standard error.
using System;

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg) => Write("D", tag, msg);

        public static int Error(string tag, string msg) => Write("E", tag, msg);

        static int Write(string level, string tag, string msg)
        {
            Console.Error.WriteLine(level + "/" + tag + ": " + msg);
            return 0;
        }
    }

    public class DisplayMetrics
    {
        /// <summary>
        /// Pixels per dp: the phone stand-in is a 420 dpi screen.
        /// </summary>
        public float Density { get; set; } = 2.625f;
    }

    public enum ComplexUnitType { Px = 0, Dip = 1 }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            return unit == ComplexUnitType.Dip ? value * metrics.Density : value;
        }
    }
}
