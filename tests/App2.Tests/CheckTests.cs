/*
 * Exercises checking a ticket number against a draw: the check menu, the result lines, the reward
 * popup, sharing and scanning a ticket QR code. Prize digits are read from Draws, so the expected
 * texts follow the server's data. Check types a number, checks it and captures the screen. It then
 * closes the popup and the result and reopens the menu, so each call starts from the same screen.
 */
using System.Linq;
using App2.Popup;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace App2.Tests
{
    public class CheckTests : PhoneTest
    {
        /// <summary>
        /// Callers must already be in the check menu. Only the screen captured right after the
        /// check is returned.
        /// </summary>
        string Check(string number, string how = "tap ตรวจรางวัล")
        {
            phone.Run("type entry_luck_number_p_lotto " + number);
            var screen = phone.Run(how == "enter" ? "enter entry_luck_number_p_lotto" : how);
            phone.Run("tap ปิด");
            phone.Run("tap ปิด");
            phone.Run("tap ตรวจสลากของคุณ");
            return screen;
        }

        [Fact]
        public void CheckingShowsOneLinePairPerPrizeWonWithTheButtonOrEnter()
        {
            Launch();
            phone.Run("tap ผลรางวัลทั้งหมด");
            // Builds a six-digit number from a front-three prize, a 0 and the last-two prize: for
            // example "123" + "0" + "45" gives "123045".
            string number = Draws[0].prize_first3[0] + "0" + Draws[0].prize_last2;
            var screen = Check(number);
            // One label pair is expected for each prize won, in this order.
            Assert.Contains("label_number_check Label: " + number + "\nlabel_result_noti Label: ขอแสดงความยินดีด้วย\n"
                + "Label: คุณถูกรางวัลเลขหน้า 3 ตัว\nLabel: ได้เงินรางวัล 4,000 บาท\n"
                + "Label: คุณถูกรางวัลเลขท้าย 2 ตัว\nLabel: ได้เงินรางวัลละ 2,000 บาท\nButton: แชร์", screen);
            // Pressing enter on the entry checks the number just like the button.
            screen = Check("000001", "enter");
            Assert.Contains("label_number_check Label: 000001\nlabel_result_noti Label: เสียใจด้วย\nLabel: คุณไม่ถูกรางวัล\nButton: แชร์", screen);
        }

        [Fact]
        public void CheckRulesForEachPrizeAndForBadNumbers()
        {
            Launch();
            phone.Run("tap ผลรางวัลทั้งหมด");
            var draw = Draws[0];
            // Each number is built to hit one prize: the first prize itself, one of its close
            // numbers, "000" plus a last-three number, and items of the second and fifth prize
            // lists. Index 99 needs at least 100 fifth prizes.
            Assert.Contains("Label: คุณถูกรางวัลที่ 1\nLabel: ได้เงินรางวัล 6,000,000 บาท\n", Check(draw.prize_1));
            Assert.Contains("Label: คุณถูกรางวัลใกล้เคียง\nLabel: ได้เงินรางวัล 100,000 บาท\nButton", Check(draw.prize1_close[1]));
            Assert.Contains("Label: คุณถูกรางวัลเลขท้าย 3 ตัว\nLabel: ได้เงินรางวัล 4,000 บาท\nButton", Check("000" + draw.prize_last3[1]));
            Assert.Contains("Label: คุณถูกรางวัลที่ 2\nLabel: ได้เงินรางวัลละ 200,000 บาท\nButton", Check(draw.prize_2[4]));
            Assert.Contains("Label: คุณถูกรางวัลที่ 5\nLabel: ได้เงินรางวัลละ 20,000 บาท\nButton", Check(draw.prize_5[99]));
            // Five digits and a non-digit both give the error result with no prize lines.
            Assert.Contains("label_result_noti Label: ผิดพลาด\nButton: แชร์", Check("12345"));
            Assert.Contains("label_result_noti Label: ผิดพลาด\nButton: แชร์", Check("12a456"));
        }

        [Fact]
        public void TheHomeNumberFieldOpensTheCheckMenuAndClosingItHidesTheKeyboard()
        {
            Launch();
            // Tapping the home number field opens the check menu instead of typing there.
            // Cancelling must bring home back without a crash.
            var screen = phone.Run("tap กรอกเลขสลากของคุณ");
            Assert.Contains("entry_luck_number_p_lotto CustomEntry", screen);
            Assert.DoesNotContain("Label: ตรวจสลากของคุณ", screen);
            screen = phone.Run("tap ยกเลิก");
            Assert.Contains("Label: ตรวจสลากของคุณ", screen);
            Assert.DoesNotContain("entry_luck_number_p_lotto", screen);
            Assert.DoesNotContain("== crash", screen);
        }

        [Fact]
        public void ShareHandsTheResultToTheShareSheet()
        {
            Launch();
            phone.Run("tap ผลรางวัลทั้งหมด");
            phone.Run("type entry_luck_number_p_lotto " + Draws[0].prize_1);
            phone.Run("tap ตรวจรางวัล");
            phone.Run("tap ปิด");
            // The share text joins the number and the result lines with " / " and ends with the
            // store link. Only the popup has been closed, so the result is still on screen. Going
            // back then closes the sheet.
            Assert.Contains($"== share ตรวจหวย: เลข {Draws[0].prize_1} / คุณถูกรางวัลที่ 1 / ได้เงินรางวัล 6,000,000 บาท https://play.google.com/store/apps/details?id=APP_PACKAGE_ID",
                phone.Run("tap แชร์"));
            Assert.DoesNotContain("== share", phone.Run("back"));
        }

        [Fact]
        public void ScanningATicketOpensItsDrawWithTheNumberChecked()
        {
            Launch();
            Assert.Contains("== page QRScannerPage", phone.Run("tap สแกน QR Code"));
            // This prefix is expected to select Draws[1]. Its page opens with the number already
            // checked and the reward popup shown.
            var screen = phone.Run("scan 63-07-01-" + Draws[1].prize_1);
            Assert.Contains("label_date_p_lotto Label: " + Date(Draws[1]), screen);
            Assert.Contains("label_number_check Label: " + Draws[1].prize_1 + "\nlabel_result_noti Label: ขอแสดงความยินดีด้วย\nLabel: คุณถูกรางวัลที่ 1\n", screen);
            Assert.Contains("== popup ShowRewardPopup\nshow_reward_label Label: ขอแสดงความยินดีด้วย\n", screen);
        }

        [Fact]
        public void AnUnreadableOrUnknownTicketShowsTheErrorAndStaysOnTheScanner()
        {
            Launch();
            phone.Run("tap สแกน QR Code");
            // A five-digit number, and the six-digit form with a different first part, must both
            // give the unreadable alert.
            foreach (var code in new[] { "63-07-01-12345", "62-07-01-123456" })
            {
                Assert.Contains("== alert ผิดพลาด: ไม่สามารถอ่าน QR Code ได้ กรุณาลองใหม่อีกครั้ง [ตกลง]", phone.Run("scan " + code));
                // The camera still sees the code while the alert is open: no second alert.
                Assert.Single(phone.Run("scan " + code).Split('\n'), line => line.StartsWith("== alert"));
                // Dismissing the alert must leave the scanner page open for another try.
                var screen = phone.Run("tap ตกลง");
                Assert.Contains("== page QRScannerPage", screen);
                Assert.DoesNotContain("== alert", screen);
            }
        }

        [Fact]
        public void ACheckOpensTheRewardPopupColouredByItsResultAndItsCloseSendsBack()
        {
            Launch();
            phone.Run("tap ผลรางวัลทั้งหมด");
            string back = null;
            // ShowRewardPopup sends its close through MessagingCenter on BACK, and back records
            // the value sent.
            MessagingCenter.Subscribe<string>(this, ShowRewardPopup.BACK, value => back = value);
            // Each case pairs a number with the popup's first label and frame colour: an error
            // gives red, no prize gives plum, and any prize gives pale green.
            foreach (var (number, message, colour) in new[] {
                ("12345", "ผิดพลาด", Color.Red),
                ("000001", "คุณไม่ถูกรางวัล", Color.Plum),
                ("000" + Draws[0].prize_last3[0], "ดีใจด้วยคุณถูกรางวัลเลขท้าย 3 ตัว / รางวัลละ 4,000 บาท", Color.PaleGreen),
                (Draws[0].prize_1, "ขอแสดงความยินดีด้วย", Color.PaleGreen) })
            {
                phone.Run("type entry_luck_number_p_lotto " + number);
                Assert.Contains("== popup ShowRewardPopup\nshow_reward_label Label: " + message + "\n", phone.Run("tap ตรวจรางวัล"));
                Assert.Equal(colour, PopupNavigation.Instance.PopupStack.Last().FindByName<Frame>("show_reward_frame").BackgroundColor);
                // Reset so the assertion proves that this close sent "close".
                back = null;
                Assert.DoesNotContain("== popup", phone.Run("tap ปิด"));
                Assert.Equal("close", back);
                // Closes the result and reopens the menu for the next case.
                phone.Run("tap ปิด");
                phone.Run("tap ตรวจสลากของคุณ");
            }
        }
    }
}
