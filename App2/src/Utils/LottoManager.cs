using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace App2.Utils
{
    /// <summary>
    /// Draws from the app's server. Every call is synchronous; callers run them in Task.Run.
    /// </summary>
    public static class LottoManager
    {
        static readonly string[] MONTHS = { "มกราคม", "กุมภาพันธ์", "มีนาคม", "เมษายน", "พฤษภาคม", "มิถุนายน", "กรกฎาคม", "สิงหาคม", "กันยายน", "ตุลาคม", "พฤศจิกายน", "ธันวาคม" };

        /// <summary>
        /// The server's address: the LOTTO_API_URL setting, else the app's server.
        /// </summary>
        static string ApiUrl
        {
            get { return (Environment.GetEnvironmentVariable("LOTTO_API_URL") ?? "http://lotto-app.example/api/").TrimEnd('/') + "/"; }
        }

        internal static T Get<T>(string path)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
                return JsonConvert.DeserializeObject<T>(client.DownloadString(ApiUrl + path));
        }

        /// <summary>
        /// Draw ids, newest first.
        /// </summary>
        public static List<string> LoadLottoDateList()
        {
            return Get<List<string>>("dates");
        }

        /// <summary>
        /// formatDate(id) -> id, in the order of dates.
        /// </summary>
        public static Dictionary<string, string> LoadDateList(List<string> dates)
        {
            return dates.ToDictionary(date => formatDate(date));
        }

        public static LottoModel createLottoModel(string date)
        {
            return Get<LottoModel>("lotto/" + date);
        }

        static DateTime ParseDate(string date)
        {
            return DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A draw id as day, Thai month and Buddhist year, e.g. 2019-12-16 gives "16 ธันวาคม 2562".
        /// </summary>
        public static string formatDate(string date)
        {
            var day = ParseDate(date);
            return day.Day + " " + MONTHS[day.Month - 1] + " " + (day.Year + 543);
        }

        public static string PadLeft0(string s, int n)
        {
            return s.PadLeft(n, '0');
        }

        /// <summary>
        /// The number of a prize by its code (0 prize_1 ... 8 prize_5); several numbers are joined by spaces.
        /// </summary>
        public static string getLottoNumberByPrize(LottoModel m, int prize)
        {
            var numbers = new object[] { m.prize_1, m.prize1_close, m.prize_first3, m.prize_last3, m.prize_last2, m.prize_2, m.prize_3, m.prize_4, m.prize_5 }[prize];
            return numbers as string ?? string.Join(" ", (string[])numbers);
        }

        /// <summary>
        /// The draw of a ticket's QR code: year is the Buddhist year's last two digits, period the
        /// draw's number in that year. Draws fall on the 1st and 16th, so draw p is in month
        /// (p + 1) / 2, in its first half when p is odd. Throws when dates holds no such draw.
        /// </summary>
        public static string GetPeriodDate(int period, int year, List<string> dates)
        {
            int month = (period + 1) / 2;
            return dates.First(date =>
            {
                var day = ParseDate(date);
                return (day.Year + 543) % 100 == year && day.Month == month && (day.Day <= 15) == (period % 2 == 1);
            });
        }
    }
}
