/*
 * Checks the home screen right after launch against the server's data: the newest draw's prizes,
 * the next four draws and the first five news titles.
 */
using System.Linq;
using App2.Utils;
using Xunit;

namespace App2.Tests
{
    public class HomePageTests : PhoneTest
    {
        [Fact]
        public void HomeShowsTheNewestDrawEarlierDrawsAndNews()
        {
            var screen = Launch();
            var newest = Draws[0];
            Assert.Contains("label_date_p_home Label: " + Date(newest), screen);
            Assert.Contains("label_prize1_p_home Label: " + newest.prize_1, screen);
            Assert.Contains("label_prize_last2_p_home Label: " + newest.prize_last2, screen);
            Assert.Contains("prize_first3_2 Label: " + newest.prize_first3[1], screen);
            Assert.Contains("prize_last3_1 Label: " + newest.prize_last3[0], screen);
            foreach (var draw in Draws.Skip(1).Take(4))
            {
                // An earlier draw shows its day on one label and its month and year on the next,
                // split from formatDate's "day month year".
                var parts = LottoManager.formatDate(draw.date).Split(' ');
                Assert.Contains($"Label: {parts[0]}\nLabel: {parts[1]} {parts[2]}\n", screen);
            }
            Assert.All(News.Take(5), news => Assert.Contains("Label: " + news.title + "\n", screen));
            // Only five news items are shown, so the sixth title must be absent. This needs at
            // least six news items.
            Assert.DoesNotContain(News[5].title, screen);
        }
    }
}
