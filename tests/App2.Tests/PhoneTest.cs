using System;
using System.IO;
using System.Linq;
using App2.Utils;
using Newtonsoft.Json;
using PhoneStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App2.Tests
{
    /// <summary>
    /// A test on the phone stand-in, with the app's server stand-in serving its data files.
    /// </summary>
    public abstract class PhoneTest
    {
        /// <summary>
        /// Port 0 takes a free port, and the trailing slash lets tests append paths such as
        /// images/news.png.
        /// </summary>
        protected static readonly string ServerUrl = LottoServer.LottoServer.Start("http://127.0.0.1:0").Urls.First() + "/";

        /// <summary>
        /// The server's draws, newest first.
        /// </summary>
        protected static readonly LottoModel[] Draws = JsonConvert.DeserializeObject<LottoModel[]>(File.ReadAllText(Path.Combine(LottoServer.LottoServer.DataDir, "draws.json"))).OrderByDescending(d => d.date).ToArray();

        protected static readonly NewsModel[] News = JsonConvert.DeserializeObject<NewsModel[]>(File.ReadAllText(Path.Combine(LottoServer.LottoServer.DataDir, "news.json")));

        protected readonly Phone phone = new Phone();

        protected string Launch(string url = null, string server = null)
        {
            // Set before each launch. The variable is process-wide, and test parallelization is
            // disabled above.
            Environment.SetEnvironmentVariable("LOTTO_API_URL", server ?? ServerUrl);
            return phone.Launch(url);
        }

        /// <summary>
        /// Builds the expected draw date label: a prefix word followed by formatDate's output.
        /// </summary>
        protected static string Date(LottoModel draw) => "งวด " + LottoManager.formatDate(draw.date);
    }
}
