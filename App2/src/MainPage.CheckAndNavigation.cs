/*
 * Drives the lottery-check flow and the switching between sections of the main page. A typed
 * six-digit number goes from the check menu to CheckLotto, which compares it against the loaded
 * lottoModel and returns a list of prize codes. ShowCheckLottoResult turns that list into result
 * labels and a reward popup message, and the share button reads those labels back. Sections are
 * stacked views in pages, shown or hidden by their HeightRequest in Change_Page, while defaultPage
 * records the current one for back-button handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using App2.Helpers;
using System.Threading.Tasks;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Rg.Plugins.Popup.Extensions;
using App2.Popup;

namespace App2
{
    public partial class MainPage : ContentPage
    {
        // -- CheckLotto --
        void SetValueToGridPLotto(Grid grid, string[] dataSet, Color color, string value)
        {
            // Label i receives dataSet[i], or the same value for every label when value is
            // non-null. Any exception is logged and stops the loop, including a null label from a
            // non-Label child or an index past grid.Children.
            try
            {
                for (int i = 0; i < dataSet.Count(); i++)
                {
                    var label = grid.Children[i] as Label;
                    label.Text = value == null ? dataSet[i] : value;
                    label.BackgroundColor = color;
                }
            }
            catch (Exception err)
            {
                Log.Warning("SetValueToGridPLotto", err.ToString());
            }
        }

        void SettingGridLotto(Grid grid, string[] dataset, int col, string[] styleClass)
        {
            // Rows, columns and children are cleared first, so calling this again rebuilds the
            // grid instead of appending to the old layout.
            grid.RowDefinitions.Clear();
            grid.ColumnDefinitions.Clear();
            grid.Children.Clear();

            // for row
            for (int i = 0; i < dataset.Length / col; i++)
                grid.RowDefinitions.Add(new RowDefinition());

            // for col
            for (int i = 0; i < col; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition());
            }

            // add item
            for (int i = 0; i < dataset.Length; i++)
            {
                // Items fill left to right, then wrap to the next row. For example, with 6 items
                // and col 2, item 5 lands at x = 1, y = 2, the last of the 3 rows.
                int x = i % col, y = i / col;
                grid.Children.Add(new Label
                {
                    Text = dataset[i],
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    BackgroundColor = (Color)Application.Current.Resources["colorSkeleton1"],
                    StyleClass = styleClass
                }, x, y);
            }
        }

        private void Hide_Check_Menu_Content(object sender, EventArgs e)
        {
            content_menu_check.IsVisible = false;
            layout_button_show_check_menu.IsVisible = true;
            // The keyboard is dismissed through the platform-specific IKeyboardHelper from
            // DependencyService.
            DependencyService.Get<IKeyboardHelper>().HideKeyboard();
        }
        private void Show_Popup_Check_Result(object sender, EventArgs e)
        {
            result_menu_check.IsVisible = true;
        }
        private void Hide_Popup_Check_Result(object sender, EventArgs e)
        {
            result_menu_check.IsVisible = false;
        }
        private void Show_Check_Menu_Content(object sender, EventArgs e)
        {
            // The menu opens only once results are loaded, meaning lottoModel exists and prize_1
            // is set. CheckLotto relies on those values.
            if (lottoModel == null) return;
            if (lottoModel.prize_1 == null) return;

            content_menu_check.IsVisible = true;
            layout_button_show_check_menu.IsVisible = false;

            entry_luck_number_p_lotto.Focus();
        }
        private void Button_Check_Clicked(object sender, EventArgs e)
        {
            // Text is read before the entry is cleared, so the number can still be checked and
            // shown after the input is emptied.
            if (entry_luck_number_p_lotto.Text == null) return;

            entry_luck_number_p_lotto.Unfocus();
            string luckNumber = entry_luck_number_p_lotto.Text;
            entry_luck_number_p_lotto.Text = "";
            ShowCheckLottoResult(CheckLotto(luckNumber), luckNumber);
        }

        private void Input_Lucky_Number_Unfocused(object sender, FocusEventArgs e)
        {
            Hide_Check_Menu_Content(null, null);
        }

        private void Button_Share_Click(object sender, EventArgs e)
        {
            string desc = "";
            // Each result description label's text is joined with newlines, with no leading
            // separator. The cast assumes every child is a Label, which holds for the children
            // ShowCheckLottoResult adds.
            foreach (var label in layout_result_desc.Children)
            {
                if (!desc.Equals("")) desc += "\n";
                desc += ((Label)label).Text;
            }

            CrossShare.Current.Share(new ShareMessage()
            {
                Title = "ตรวจหวย",
                Text = "เลข " + label_number_check.Text + "\n" + desc,
                Url = "https://play.google.com/store/apps/details?id=APP_PACKAGE_ID"
            });
        }
        // -- CheckLotto --


        void SettingLottoShowPHome()
        {
            try
            {
                // Copies the loaded results into the home section and resets the skeleton
                // background to transparent. A null lottoModel or prize arrays with fewer than two
                // entries throw, and the exception is caught and logged.
                label_prize1_p_home.Text = lottoModel.prize_1;
                label_prize_last2_p_home.Text = lottoModel.prize_last2;

                label_prize1_p_home.BackgroundColor = Color.Transparent;
                label_prize_last2_p_home.BackgroundColor = Color.Transparent;

                this.prize_first3_1.Text = lottoModel.prize_first3[0];
                this.prize_first3_2.Text = lottoModel.prize_first3[1];
                this.prize_last3_1.Text = lottoModel.prize_last3[0];
                this.prize_last3_2.Text = lottoModel.prize_last3[1];

                this.prize_first3_1.BackgroundColor = Color.Transparent;
                this.prize_first3_2.BackgroundColor = Color.Transparent;
                this.prize_last3_1.BackgroundColor = Color.Transparent;
                this.prize_last3_2.BackgroundColor = Color.Transparent;
            }
            catch (Exception e)
            {
                Log.Warning("test", e.ToString());
            }
        }

        /// <summary>
        /// Handle result check lotto
        /// </summary>
        /// <param name="lotto"></param>
        /// <returns>
        ///     -2: can't check because not found news
        ///     -1: number invalid (not int or length != 6)
        ///     0: lotto first prize
        ///     1: lotto first prize close
        ///     2: lotto first 3 route
        ///     3: lotto last 3 route
        ///     4: lotto last 2 route
        ///     5: lotto 2 prize
        ///     6: lotto 3 prize
        ///     7: lotto 4 prize
        ///     8: lotto 5 prize
        /// </returns>
        List<int> CheckLotto(string lotto)
        {
            // Every matching rule adds its code, so one number can produce several codes. With
            // prize_first3 of "123" and "999", the input "123456" adds PRIZE_FIRST3, plus any
            // other rules it also meets. An empty list means no prize.
            try
            {
                var result = new List<int>();
                int num;
                // Input must be exactly six characters and parse as an int. Anything else,
                // including an empty string, returns only PRIZE_ERROR.
                if (lotto.Length != 6 || !int.TryParse(lotto, out num))
                {
                    result.Add(PRIZE_ERROR);
                    return result;
                }
                // A prize_1 that is not numeric is treated as results not yet published, so
                // PRIZE_NOT_READY is returned alone.
                if (!int.TryParse(lottoModel.prize_1, out num))
                {
                    result.Add(PRIZE_NOT_READY);
                    return result;
                }
                if (lottoModel.prize_1.Equals(lotto)) result.Add(PRIZE_1);
                if (Array.IndexOf(lottoModel.prize1_close, lotto) != -1) result.Add(PRIZE1_CLOSE);
                // Front three-digit prizes match by prefix and rear ones by suffix. Each list is
                // read at indices 0 and 1 only.
                if (lotto.StartsWith(lottoModel.prize_first3[0]) || lotto.StartsWith(lottoModel.prize_first3[1])) result.Add(PRIZE_FIRST3);
                if (lotto.EndsWith(lottoModel.prize_last3[0]) || lotto.EndsWith(lottoModel.prize_last3[1])) result.Add(LOTTO_LAST3);
                if (lotto.EndsWith(lottoModel.prize_last2)) result.Add(PRIZE_LAST2);
                if (Array.IndexOf(lottoModel.prize_2, lotto) != -1) result.Add(PRIZE_2);
                if (Array.IndexOf(lottoModel.prize_3, lotto) != -1) result.Add(PRIZE_3);
                if (Array.IndexOf(lottoModel.prize_4, lotto) != -1) result.Add(PRIZE_4);
                if (Array.IndexOf(lottoModel.prize_5, lotto) != -1) result.Add(PRIZE_5);

                return result;
            }
            catch { return new List<int>() { PRIZE_ERROR }; }
        }

        void ShowCheckLottoResult(List<int> dataset, string luckNumber)
        {
            Show_Popup_Check_Result(null, null);
            layout_result_desc.Children.Clear();
            label_number_check.Text = luckNumber;
            string notiLottoCheck = "";

            // An empty list shows the losing state with one description label, opens the reward
            // popup and sends the no-prize text.
            if (dataset.Count == 0)
            {
                image_result_check.Source = "image_lose";
                label_result_noti.TextColor = Color.FromHex("#f42448");
                label_result_noti.Text = "เสียใจด้วย";
                layout_result_desc.Children.Add(new Label() { Text = "คุณไม่ถูกรางวัล", StyleClass = new string[] { "label-reward-name" } });
                Navigation.PushPopupAsync(new ShowRewardPopup());
                MessagingCenter.Send<string>("คุณไม่ถูกรางวัล", ShowRewardPopup.CALL);
                return;
            }

            image_result_check.Source = "image_win";
            label_result_noti.TextColor = Color.FromHex("#7863fe");
            label_result_noti.Text = "ขอแสดงความยินดีด้วย";

            // Prize codes add a name label and an amount label. The error and not-ready codes only
            // restyle the header and leave noti empty, so no description labels are added for
            // them.
            foreach (int result in dataset)
            {
                string noti = "", luckDesc = "";
                switch (result)
                {
                    case PRIZE_1:
                        noti = "คุณถูกรางวัลที่ 1";
                        luckDesc = "ได้เงินรางวัล 6,000,000 บาท";
                        break;
                    case PRIZE1_CLOSE:
                        noti = "คุณถูกรางวัลใกล้เคียง";
                        luckDesc = "ได้เงินรางวัล 100,000 บาท";
                        break;
                    case PRIZE_FIRST3:
                        noti = "คุณถูกรางวัลเลขหน้า 3 ตัว";
                        luckDesc = "ได้เงินรางวัล 4,000 บาท";
                        break;
                    case LOTTO_LAST3:
                        noti = "คุณถูกรางวัลเลขท้าย 3 ตัว";
                        luckDesc = "ได้เงินรางวัล 4,000 บาท";
                        // Only some prize types append to notiLottoCheck, which is sent to the
                        // popup instead of the header text.
                        notiLottoCheck += "ดีใจด้วยคุณถูกรางวัลเลขท้าย 3 ตัว\nรางวัลละ 4,000 บาท";
                        break;
                    case PRIZE_LAST2:
                        noti = "คุณถูกรางวัลเลขท้าย 2 ตัว";
                        luckDesc = "ได้เงินรางวัลละ 2,000 บาท";
                        notiLottoCheck += "ดีใจด้วยคุณถูกรางวัลเลขท้าย 2 ตัว\nรางวัลละ 2,000 บาท";
                        break;
                    case PRIZE_2:
                        noti = "คุณถูกรางวัลที่ 2";
                        luckDesc = "ได้เงินรางวัลละ 200,000 บาท";
                        notiLottoCheck += "ดีใจด้วยคุณถูกรางวัลที่ 2\nรางวัลละ 200,000 บาท";
                        break;
                    case PRIZE_3:
                        noti = "คุณถูกรางวัลที่ 3";
                        luckDesc = "ได้เงินรางวัลละ 80,000 บาท";
                        notiLottoCheck += "ดีใจด้วยคุณถูกรางวัลที่ 3\nรางวัลละ 80,000 บาท";
                        break;
                    case PRIZE_4:
                        noti = "คุณถูกรางวัลที่ 4";
                        luckDesc = "ได้เงินรางวัลละ 40,000 บาท";
                        break;
                    case PRIZE_5:
                        noti = "คุณถูกรางวัลที่ 5";
                        luckDesc = "ได้เงินรางวัลละ 20,000 บาท";
                        break;
                    case PRIZE_NOT_READY:
                        image_result_check.Source = "ic_notfound";
                        label_result_noti.TextColor = Color.FromHex("#f42448");
                        label_result_noti.Text = "รางวัลยังออกไม่ครบ\nไม่สามารถสรุปผลตรวจได้";
                        break;
                    default:
                        image_result_check.Source = "ic_notfound";
                        label_result_noti.TextColor = Color.FromHex("#f42448");
                        label_result_noti.Text = "ผิดพลาด";
                        break;
                }

                // Both strings are set only by prize cases, so this filters out the error and
                // not-ready codes.
                if (!noti.Equals("") && !luckDesc.Equals(""))
                {
                    layout_result_desc.Children.Add(new Label() { Text = noti, StyleClass = new string[] { "label-reward-name" } });
                    layout_result_desc.Children.Add(new Label() { Text = luckDesc, StyleClass = new string[] { "label-reward-money" } });
                }
            }

            // PushPopupAsync is not awaited, so the MessagingCenter message is sent after the push
            // starts. If no prize case appended text, the header text is sent instead.
            Navigation.PushPopupAsync(new ShowRewardPopup());
            MessagingCenter.Send<string>(notiLottoCheck.Equals("") ? label_result_noti.Text : notiLottoCheck, ShowRewardPopup.CALL);
        }

        /* -- START NEWS PAGE -- */
        async void InitAsyncNewsPage()
        {
            // nothing to do in this scope
        }

        private async void Button_Refresh_Page_News(object sender, EventArgs e)
        {
            var stack = (StackLayout)sender;
            // Opacity 0.5 acts as a busy flag, so taps during the one-second delay are ignored.
            if (stack.Opacity != 0.5)
            {
                stack.Opacity = 0.5;

                string newsUrl = (web_view_page_news.Source as UrlWebViewSource).Url;
                // Loading about:blank before restoring the saved URL forces the web view to fetch
                // the page again instead of treating it as an unchanged source.
                web_view_page_news.Source = "about:blank";
                web_view_page_news.Source = newsUrl;

                await Task.Delay(1000);
                stack.Opacity = 1;
            }
        }

        private void Web_view_page_news_Navigated(object sender, WebNavigatedEventArgs e)
        {
        }

        private void Button_Back_Clicked(object sender, EventArgs e)
        {
            Change_Page(1);
        }
        /* -- END NEWW PAGE -- */

        private async void BtnQR_Clicked(object sender, EventArgs e)
        {
            // Navigation happens only after dates has been set.
            if (dates != null) await Navigation.PushAsync(new Pages.QRScannerPage(dates));
        }

        /* --  INIT START  -- */
        /* -- onBackPressed action -- */
        protected override bool OnBackButtonPressed()
        {
            // On section 0 or 1 the platform default runs. From any other section, back returns to
            // section 1 and reports the event as handled.
            if (defaultPage == 1 || defaultPage == 0)
            {
                return base.OnBackButtonPressed();
            }
            Change_Page(1);
            return true;
        }

        /* -- change page action -- */
        void Change_Page(int position)
        {
            defaultPage = position;

            // The selected section expands with HeightRequest -1, meaning automatic height, and
            // every other section collapses to height 0.
            for (var i = 0; i < pages.Length; i++)
            {
                if (position == i)
                {
                    pages[i].VerticalOptions = LayoutOptions.FillAndExpand;
                    pages[i].HeightRequest = -1;

                    OnPageShow(i);
                    continue;
                }

                // Sections that are already collapsed are skipped, so OnPageHide fires only for
                // the section being left. For example, going from 1 to 3 shows 3, runs
                // InitAsyncNewsPage, then hides 1 and calls OnPageHide(1), while 0 and 2 are
                // untouched.
                if (pages[i].HeightRequest == 0) continue;

                pages[i].VerticalOptions = LayoutOptions.Fill;
                pages[i].HeightRequest = 0;

                OnPageHide(i);
            }
        }

        void OnPageShow(int position)
        {
            switch (position)
            {
                case 0:
                    break;
                case 1:
                    InitAsyncHomePage();// it's here because to response faster
                    break;
                case 2:
                    InitAsyncLottoPage();
                    break;
                case 3:
                    InitAsyncNewsPage();
                    break;
            }
        }

        void OnPageHide(int position)
        {
            switch (position)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    // Blanking the web view when leaving the news section unloads its content.
                    web_view_page_news.Source = "about:blank";
                    break;
            }
        }

        int CheckPageShowing()
        {
            // Returns the first section whose height is not collapsed, or -1 if all are collapsed.
            for (var i = 0; i < pages.Length; i++)
            {
                if (pages[i].HeightRequest != 0)
                    return i;
            }
            return -1;
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // Toggles between the home section (1) and the news section (3). From any other
            // section it goes to home.
            if (CheckPageShowing() == 1)
                Change_Page(3);
            else
                Change_Page(1);
        }

        private void Button_Show_All_News_Click(object sender, EventArgs e)
        {
            // The source is set before switching, so the news section opens on this URL.
            // OnPageHide(3) blanks it only when the news section is left.
            web_view_page_news.Source = "https://lottery-news.example/lottery/";
            Change_Page(3);
        }
        /* --  INIT END  -- */
    }
}
