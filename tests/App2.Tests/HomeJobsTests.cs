/*
 * Tests drive the app through text commands sent with phone.Run and check the screen dump that
 * each command returns for labels built from the Draws and News fixtures. Each test calls Launch
 * first, then taps, scrolls or presses back, and asserts on the screen after each step.
 * AssertLottoPage is the shared check for a draw's result page. LOTTO_API_URL is switched during
 * one test to make fetches fail and then succeed again.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace App2.Tests
{
    public class HomeJobsTests : PhoneTest
    {
        static void AssertLottoPage(string screen, App2.Utils.LottoModel draw)
        {
            Assert.Contains("label_date_p_lotto Label: " + Date(draw), screen);
            Assert.Contains("label_prize1_p_lotto Label: " + draw.prize_1, screen);
            Assert.Contains("label_prize_last2_p_lotto Label: " + draw.prize_last2, screen);
            var numbers = new[] { draw.prize_first3, draw.prize_last3, draw.prize1_close, draw.prize_2, draw.prize_3, draw.prize_4, draw.prize_5 };
            // SelectMany flattens the seven number lists into one sequence. Assert.All checks
            // every number and reports each one that is missing. Wrapping a number in a newline,
            // "Label: " and a newline matches only a whole label line, so a short number cannot
            // pass by appearing inside a longer one.
            Assert.All(numbers.SelectMany(n => n), number => Assert.Contains("\nLabel: " + number + "\n", screen));
        }

        [Fact]
        public void AllPrizesShowsTheNewestDraw()
        {
            Launch();
            var screen = phone.Run("tap ผลรางวัลทั้งหมด");
            AssertLottoPage(screen, Draws[0]);
        }

        [Fact]
        public void AnEarlierDrawOpensItsLottoPage()
        {
            Launch();
            // Split with a count of 2 drops the first space-separated word of the formatted date
            // and keeps the rest whole, and that rest is the tap target for the third draw.
            AssertLottoPage(phone.Run("tap " + App2.Utils.LottoManager.formatDate(Draws[2].date).Split(' ', 2)[1]), Draws[2]);
        }

        [Fact]
        public void HistoryShowsFiveDrawsLoadsTheRestAndOpensOne()
        {
            Launch();
            var screen = phone.Run("tap ตรวจหวยย้อนหลัง");
            Assert.Contains("== page LottoHistoryPage", screen);
            // Only the first five draws are loaded at first, so the sixth draw's date must be
            // absent.
            Assert.All(Draws.Take(5), draw => Assert.Contains("Label: " + Date(draw) + "\n", screen));
            Assert.Contains("LetterSpacingLabel: " + Draws[4].prize_1, screen);
            Assert.DoesNotContain(Date(Draws[5]), screen);
            // A failed fetch ends the batch, and the next scroll loads from the same card again.
            System.Environment.SetEnvironmentVariable("LOTTO_API_URL", ServerUrl + "down/");
            Assert.DoesNotContain(Draws[5].prize_1, phone.Run("scroll main_scroll_view"));
            // The URL is restored before the next scroll, so that scroll loads from the sixth draw
            // again and the assertion below expects every remaining draw at once.
            System.Environment.SetEnvironmentVariable("LOTTO_API_URL", ServerUrl);
            screen = phone.Run("scroll main_scroll_view");
            Assert.All(Draws.Skip(5), draw => Assert.Contains("LetterSpacingLabel: " + draw.prize_1, screen));
            AssertLottoPage(phone.Run("tap " + Draws[6].prize_1), Draws[6]);
        }

        [Fact]
        public void HistoryBackReturnsToThePageItWasOpenedFrom()
        {
            Launch();
            phone.Run("tap ตรวจหวยย้อนหลัง");
            Assert.Contains("label_date_p_home", phone.Run("tap ic_left_black.png"));
            phone.Run("tap ผลรางวัลทั้งหมด");
            Assert.Contains("== page LottoHistoryPage", phone.Run("tap เลือกงวดอื่น"));
            Assert.Contains("label_date_p_lotto", phone.Run("back"));
        }

        [Fact]
        public void NewsOpensInTheWebView()
        {
            Launch();
            string item = "web_view_page_news WebView: " + News[1].url + "\n";
            Assert.Contains(item, phone.Run("tap " + News[1].title));
            Assert.Contains(item, phone.Run("tap รีเฟรช"));
            Assert.Contains("label_date_p_home", phone.Run("tap กลับ"));
            Assert.Contains("web_view_page_news WebView: https://lottery-news.example/lottery/", phone.Run("tap ดูข่าวทั้งหมด"));
            phone.Run("back");
            var screen = phone.Run("tap หน้าแรก / ข่าว");
            Assert.Contains("web_view_page_news", screen);
            Assert.DoesNotContain("label_date_p_home", screen);
        }

        [Fact]
        public void ErrorPageUntilTheServerAnswersThenRefreshFillsHome()
        {
            // Binding to port 0 takes a free loopback port from the OS. The listener is stopped
            // again, so nothing answers there and the first fetch at launch fails.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var screen = Launch(server: $"http://127.0.0.1:{port}/");
            Assert.Contains("Button: ลองใหม่", screen);
            Assert.DoesNotContain("label_date_p_home", screen);
            // The server starts on that same port only now, so the tap is the first request that
            // can succeed. Disposing the server stops it after the assertion.
            using (LottoServer.LottoServer.Start($"http://127.0.0.1:{port}"))
                Assert.Contains("label_prize1_p_home Label: " + Draws[0].prize_1, phone.Run("tap ลองใหม่"));
        }

        [Fact]
        public void PrivacyPolicyIsHandedToThePhone()
        {
            Launch();
            Assert.Contains("== opened http://lotto-app.example/Privacy/privacy_policy_lotto.html", phone.Run("tap นโยบายความเป็นส่วนตัว"));
        }

        [Fact]
        public void BackKeyReturnsHomeThenLeavesTheApp()
        {
            Launch();
            phone.Run("tap ผลรางวัลทั้งหมด");
            Assert.Contains("label_date_p_home", phone.Run("back"));
            phone.Run("tap " + News[0].title);
            Assert.Contains("label_date_p_home", phone.Run("back"));
            // Back from home is the third press here, and it leaves the app instead of changing
            // page.
            Assert.Contains("== home screen (the app is closed)", phone.Run("back"));
        }
    }
}
