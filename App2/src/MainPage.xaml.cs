/*
 * MainPage is a single page that swaps between four StackLayout screens (error, home, lotto
 * results, news) and fills each with placeholder "skeleton" views that are later overwritten with
 * loaded data. The home screen loads the draw date list, the latest LottoModel and the news list
 * on worker threads via Task.Run, then fills the placeholders and wires tap handlers that switch
 * screens. The lotto screen reloads the model for selectDate, fills the prize grids and can check
 * a number the user typed against the model. The fields dates, datesDic, lottoModel, selectDate,
 * selectLuckNumber and showCheckMenu carry state between screens. Any failure during loading calls
 * Change_Page(0).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App2.CustomViews;
using App2.Pages;
using App2.Utils;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace App2
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Screens in the order page_error, page_home, page_lotto, page_news; the catch blocks pass
        /// 0 to Change_Page, and 3 follows setting the news web view source.
        /// </summary>
        StackLayout[] pages;
        /// <summary>
        /// Draw date keys; stays null until passed in or loaded, and both init methods load it only
        /// when it is null.
        /// </summary>
        List<string> dates;
        /// <summary>
        /// Built from dates by LottoManager.LoadDateList; the keys are used as display text and the
        /// values as model keys.
        /// </summary>
        Dictionary<string, string> datesDic;
        LottoModel lottoModel;

        /// <summary>
        /// Codes read from the first element of a check result in ShowCheckLottoResult; PRIZE_1 is
        /// also passed to getLottoNumberByPrize.
        /// </summary>
        const int PRIZE_NOT_READY = -2;
        const int PRIZE_ERROR = -1;
        const int PRIZE_1 = 0;
        const int PRIZE1_CLOSE = 1;
        const int PRIZE_FIRST3 = 2;
        const int LOTTO_LAST3 = 3;
        const int PRIZE_LAST2 = 4;
        const int PRIZE_2 = 5;
        const int PRIZE_3 = 6;
        const int PRIZE_4 = 7;
        const int PRIZE_5 = 8;


        /// <summary>
        /// Number shown in the check result; InitAsyncLottoPage moves it into the entry and clears
        /// it so it is used only once.
        /// </summary>
        string selectLuckNumber = "";
        /// <summary>
        /// Screen shown by OnAppearing, so every time the page reappears (for example after the
        /// history page is popped) this screen is shown again.
        /// </summary>
        int defaultPage = 1;
        string selectDate = "";
        /// <summary>
        /// Set by Entry_Lotto_Click so that the next lotto screen load opens the check menu;
        /// InitAsyncLottoPage clears it again.
        /// </summary>
        bool showCheckMenu = false;


        public MainPage ()
        {
            setupPage();
        }

        /// <summary>
        /// Opens directly on screen 3 with the news web view pointed at the given url.
        /// </summary>
        public MainPage (string url)
        {
            setupPage();

            this.defaultPage = 3;
            this.web_view_page_news.Source = url;
            Log.Warning("url + token", url);

        }

        /// <summary>
        /// Chains with null dates, so the date list is loaded the first time a screen needs it.
        /// </summary>
        public MainPage (int page) : this(page, null, "", "")
        {
        }

        public MainPage (int page, List<string> dates, string date, string lucknumber)
        {
            setupPage();
            this.dates = dates;
            this.defaultPage = page;
            this.selectDate = date;
            this.selectLuckNumber = lucknumber;
            Log.Warning("test", dates?.ToString());
        }

        /// <summary>
        /// BindingContext is set before InitializeComponent so that XAML bindings to the Binding*
        /// properties resolve against this page; the pages array is built afterwards because the
        /// named elements exist only once the XAML is loaded.
        /// </summary>
        public void setupPage() {
            BindingContext = this;
            InitializeComponent ();
            this.pages = new StackLayout[]{page_error, page_home, page_lotto, page_news};
            this.lottoModel = null;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Change_Page(defaultPage);
        }

        void Button_Refresh_Clicked(object sender, EventArgs e)
        {
            Change_Page(1);
        }

        /// <summary>
        /// Each get builds a new set of 5 placeholder news frames.
        /// </summary>
        public StackLayout BindingFrameNewsItemList
        {
            get
            {
                return CreateStackNewsItemList(5);
            }
        }

        /// <summary>
        /// Fills the home screen. Index 0 of the dates goes to label_date_p_home, and period_list
        /// child i gets date i+1. For example, with dates [d0, d1, d2], child 0 gets d1 and child 1
        /// gets d2.
        /// </summary>
        private async void InitAsyncHomePage() {
            try {
                // Await points resume on the UI thread, so the label and layout changes after them
                // run there.
                if (dates == null) this.dates = await Task.Run(() => LottoManager.LoadLottoDateList());
                this.datesDic = await Task.Run(() => LottoManager.LoadDateList(dates));
                this.selectDate = this.dates[0];
                this.label_date_p_home.Text = "งวด " + this.datesDic.Keys.ElementAt(0);
                label_date_p_home.BackgroundColor = Color.Transparent;
                for (int i = 0; i < this.period_list.Children.Count; i++) {
                    try {
                        StackLayout stackEff = (this.period_list.Children[i] as Frame).Content as StackLayout;
                        StackLayout stackContent = stackEff.Children[0] as StackLayout;
                        Label labelD = stackContent.Children[0] as Label;
                        // A transparent background marks an entry that is already filled, so a
                        // later run stops at the first filled period and tap handlers are not
                        // added twice.
                        if (labelD.BackgroundColor == Color.Transparent) break;
                        Label labelMY = stackContent.Children[1] as Label;
                        // Expects a key with at least three space-separated parts; fewer parts, or
                        // too few keys, throw and are only logged for that child.
                        string[] info = this.datesDic.Keys.ElementAt(i+1).Split(' ');
                        // The ClassId keeps the date key, so the shared tap handler can read back
                        // which period was tapped.
                        stackEff.ClassId = this.dates[i+1];
                        labelD.Text = info[0];
                        labelD.BackgroundColor = Color.Transparent;
                        labelMY.Text = info[1] + " " + info[2];
                        labelMY.BackgroundColor = Color.Transparent;
                        TapGestureRecognizer tap = new TapGestureRecognizer();
                        tap.Tapped += (sender, e) => {
                            var select = (sender as StackLayout).ClassId;
                            this.selectDate = select;
                            // Clearing the model makes InitAsyncLottoPage load the model for the
                            // newly selected date.
                            lottoModel = null;
                            Change_Page(2);
                        };
                        stackEff.GestureRecognizers.Add(tap);
                    } catch (Exception e) {
                        Log.Warning("error period data", e.ToString());
                    }
                }
                this.lottoModel = await Task.Run(() => LottoManager.createLottoModel(this.datesDic.Values.ElementAt(0)));
                SettingLottoShowPHome();
                SetValueToNewsItemList();
            } catch {
                Change_Page(0);
            }
        }

        /// <summary>
        /// Each item is Frame &gt; stackRipple &gt; [stackContent &gt; [title, stackStamp &gt;
        /// [clock, time]], image_news]; SetValueToNewsItemList navigates by these child indices, so
        /// the order must not change.
        /// </summary>
        private StackLayout CreateStackNewsItemList(int count) {
            StackLayout baseStackLayout = new StackLayout();
            for (int i = 0; i < count; i++) {
                var frame = new Frame{StyleClass = new string[]{"NewsFrame"}};
                var stackRipple = new StackLayout{StyleClass = new string[]{"stack-news-ripple"}};
                var stackContent = new StackLayout{HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, Padding = 8};
                var title = new Label{Text="                   ", LineHeight=1.2, BackgroundColor=(Color)Application.Current.Resources["colorSkeleton1"],HorizontalOptions = LayoutOptions.FillAndExpand, MaxLines = 2, VerticalOptions = LayoutOptions.StartAndExpand};
                var stackStamp = new StackLayout{HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.EndAndExpand, Orientation = StackOrientation.Horizontal};
                var image_clock = new Image{StyleClass = new string[]{"img-clock-news"}};
                var label_time = new Label{StyleClass = new string[]{"label-date-news"}, Text="         ", BackgroundColor=(Color)Application.Current.Resources["colorSkeleton1"]};
                var image_news = new Image{StyleClass = new string[]{"img-content-news"}};
                // stack each new
                frame.Content = stackRipple;
                stackRipple.Children.Add(stackContent);
                stackRipple.Children.Add(image_news);
                stackContent.Children.Add(title);
                stackContent.Children.Add(stackStamp);
                stackStamp.Children.Add(image_clock);
                stackStamp.Children.Add(label_time);
                baseStackLayout.Children.Add(frame);
            }
            return baseStackLayout;
        }
        /// <summary>
        /// Fills the placeholder news items in order and makes each one open its url on screen 3.
        /// </summary>
        private async void SetValueToNewsItemList() {
            try {
                // The frame's content is expected to be the layout built by
                // BindingFrameNewsItemList.
                var stackItemList = this.frame_news_item_list.Content as StackLayout;
                NewsModel[] newsModels = null;
                for (int i = 0; i < stackItemList.Children.Count; i++) {
                    var stackContent = (stackItemList.Children[i] as Frame).Content as StackLayout;
                    var imageNews = stackContent.Children[1] as Image;
                    // Stops at the first item whose image is already transparent, which marks it
                    // as filled.
                    if (imageNews.BackgroundColor == Color.Transparent) break;
                    // News is loaded lazily, only once an unfilled item is found, so a fully
                    // filled list triggers no load.
                    if (newsModels == null) newsModels = await Task.Run(() => MyNewsManager.loadNews());
                    // If fewer models than items are returned, this throws; the outer catch logs
                    // it and the items filled so far stay.
                    var newsModel = newsModels[i];
                    var labelTitle = (stackContent.Children[0] as StackLayout).Children[0] as Label;
                    var labelDate = ((stackContent.Children[0] as StackLayout).Children[1] as StackLayout).Children[1] as Label;
                    labelTitle.Text = newsModel.title;
                    labelTitle.BackgroundColor = Color.Transparent;
                    labelDate.Text = newsModel.date;
                    labelDate.BackgroundColor = Color.Transparent;
                    imageNews.Source = newsModel.imageSrc;
                    imageNews.BackgroundColor = Color.Transparent;
                    var tap = new TapGestureRecognizer();
                    // newsModel is declared inside the loop, so each handler captures its own
                    // item.
                    tap.Tapped += (sender, e) => {
                        this.web_view_page_news.Source = newsModel.url;
                        Change_Page(3);
                    };
                    stackContent.GestureRecognizers.Add(tap);
                }
            } catch (Exception e) {
                Log.Warning("Error SetValueToNewsItemList", e.ToString());
            }
        }

        private void Scroll_view_home_page_Scrolled(object sender, ScrolledEventArgs e)
        {
            Log.Warning("scrolled", (sender as ScrollView).ScrollY + "");
        }

        void Button_Lotto_Page_Click(object sender, EventArgs e)
        {
            Change_Page(2);
        }

        /// <summary>
        /// Setting the flag before the switch lets InitAsyncLottoPage open the check menu and makes
        /// the entry handler ignore the number it writes in.
        /// </summary>
        void Entry_Lotto_Click(object sender, EventArgs e)
        {
            this.showCheckMenu = true;
            Change_Page(2);
        }

        void Btn_Lotto_History_Click(object sender, EventArgs e)
        {
            // Passes dates as it is now, which is still null if no screen has loaded it yet.
            this.Navigation.PushAsync(new LottoHistoryPage(this.dates));
        }

        void PrivacyProlicy_Tapped(object sender, EventArgs e) {
            Device.OpenUri(new Uri("http://lotto-app.example/Privacy/privacy_policy_lotto.html"));
        }
        #region ------------------------------- Lotto has setting methdod -----------------------------
        /// <summary>
        /// As a side effect, these getters create an empty LottoModel when none exists. The four
        /// grids get 5, 10, 50 and 100 empty slots, the same sizes ResetLottoViewPLotto uses for
        /// them.
        /// </summary>
        public Grid BindingFrameGridPrize2PLotto
        {
            get
            {
                if (this.lottoModel == null) lottoModel = new LottoModel();
                Grid grid = new Grid{StyleClass = new string[]{"grid-lotto-prize"}};
                SettingGridLotto(grid, new string[5], 3, new string[]{"prize-type2"});
                return grid;
            }
        }

        public Grid BindingFrameGridPrize3PLotto
        {
            get
            {
                if (this.lottoModel == null) lottoModel = new LottoModel();
                Grid grid = new Grid{StyleClass = new string[]{"grid-lotto-prize"}};
                SettingGridLotto(grid, new string[10], 3, new string[]{"prize-type2"});
                return grid;
            }
        }

        public Grid BindingFrameGridPrize4PLotto
        {
            get
            {
                if (this.lottoModel == null) lottoModel = new LottoModel();
                Grid grid = new Grid{StyleClass = new string[]{"grid-lotto-prize"}};
                SettingGridLotto(grid, new string[50], 3, new string[]{"prize-type2"});
                return grid;
            }
        }

        public Grid BindingFrameGridPrize5PLotto
        {
            get
            {
                if (this.lottoModel == null) lottoModel = new LottoModel();
                Grid grid = new Grid{StyleClass = new string[]{"grid-lotto-prize"}};
                SettingGridLotto(grid, new string[100], 3, new string[]{"prize-type2"});
                return grid;
            }
        }

        /// <summary>
        /// Loads and shows the lotto screen for selectDate. The check buttons are hidden while it
        /// loads.
        /// </summary>
        private async void InitAsyncLottoPage() {
            try
            {
                layout_button_show_check_menu.IsVisible = false;
                stack_button_change_lotto_p_lotto.IsVisible = false;
                //  scroll not animate for some phone
                await Task.WhenAny(
                    this.scroll_view_lotto_page.ScrollToAsync(0, 0, false),
                    Task.Delay(500)
                );
                this.entry_luck_number_p_lotto.Text = this.selectLuckNumber;
                this.selectLuckNumber = "";
                this.label_date_p_lotto.Text = "งวด " + LottoManager.formatDate(this.selectDate);
                ResetLottoViewPLotto();
                if (this.dates == null)
                    this.dates = await Task.Run(() => LottoManager.LoadLottoDateList());
                this.datesDic = await Task.Run(() => LottoManager.LoadDateList(dates));
                // Reloads when there is no model, when it has no date (such as the empty one made
                // by the grid getters), or when prize_1 is not an integer.
                if (this.lottoModel == null || this.lottoModel.date == null || !int.TryParse(lottoModel.prize_1, out int testInt))
                    this.lottoModel = await Task.Run(() => LottoManager.createLottoModel(this.selectDate));
                SetValueToLottoPLotto();
                layout_button_show_check_menu.IsVisible = true;
                stack_button_change_lotto_p_lotto.IsVisible = true;
                // An open check menu takes priority; otherwise a number carried over in the entry
                // is checked once and the entry is cleared.
                if (this.showCheckMenu) {
                    Show_Check_Menu_Content(null, null);
                } else if (!this.entry_luck_number_p_lotto.Text.Equals("")) {
                    // reCheck after setting
                    ShowCheckLottoResult(CheckLotto(this.entry_luck_number_p_lotto.Text), this.entry_luck_number_p_lotto.Text);
                    this.entry_luck_number_p_lotto.Text = "";
                }
                this.showCheckMenu = false;
                this.content_menu_check.IsVisible = true;
                // This runs after the buttons are shown again above, so the check button stays
                // hidden whenever loading succeeds.
                this.layout_button_show_check_menu.IsVisible = false;
            }
            catch(Exception e) {
                Log.Warning("Error Init", e.ToString());
                Change_Page(0);
            }
        }

        /// <summary>
        /// Does nothing for a missing or date-less model, so the skeleton placeholders stay
        /// visible.
        /// </summary>
        void SetValueToLottoPLotto() {
            if (lottoModel == null || lottoModel.date == null) return;
            this.label_prize1_p_lotto.Text = this.lottoModel.prize_1;
            this.label_prize1_p_lotto.BackgroundColor = Color.Transparent;
            this.label_prize_last2_p_lotto.Text = this.lottoModel.prize_last2;
            this.label_prize_last2_p_lotto.BackgroundColor = Color.Transparent;
            SetValueToGridPLotto(this.grid_prize_first3_p_lotto, this.lottoModel.prize_first3);
            SetValueToGridPLotto(this.grid_prize_last3_p_lotto, this.lottoModel.prize_last3);
            SetValueToGridPLotto(this.grid_prize1_close_p_lotto, this.lottoModel.prize1_close);
            SetValueToGridPLotto((this.frame_grid_prize2_p_lotto.Content as Grid), this.lottoModel.prize_2);
            SetValueToGridPLotto((this.frame_grid_prize3_p_lotto.Content as Grid), this.lottoModel.prize_3);
            SetValueToGridPLotto((this.frame_grid_prize4_p_lotto.Content as Grid), this.lottoModel.prize_4);
            SetValueToGridPLotto((this.frame_grid_prize5_p_lotto.Content as Grid), this.lottoModel.prize_5);
        }

        /// <summary>
        /// Puts the skeleton colour and blank text back in every prize view before a load. The
        /// first three-digit, last three-digit and near-first-prize grids get 2 slots each; the
        /// others match the sizes in the grid getters.
        /// </summary>
        void ResetLottoViewPLotto() {
            this.label_prize1_p_lotto.Text = "              ";
            this.label_prize1_p_lotto.BackgroundColor = (Color)Application.Current.Resources["colorSkeleton1"];
            this.label_prize_last2_p_lotto.Text = "              ";
            this.label_prize_last2_p_lotto.BackgroundColor = (Color)Application.Current.Resources["colorSkeleton1"];
            SetValueToGridPLotto(grid_prize_first3_p_lotto, new string[2], (Color)Application.Current.Resources["colorSkeleton1"], "    ");
            SetValueToGridPLotto(grid_prize_last3_p_lotto, new string[2], (Color)Application.Current.Resources["colorSkeleton1"], "    ");
            SetValueToGridPLotto(grid_prize1_close_p_lotto, new string[2], (Color)Application.Current.Resources["colorSkeleton1"], "       ");
            SetValueToGridPLotto((frame_grid_prize2_p_lotto.Content as Grid), new string[5], (Color)Application.Current.Resources["colorSkeleton1"], "    ");
            SetValueToGridPLotto((frame_grid_prize3_p_lotto.Content as Grid), new string[10], (Color)Application.Current.Resources["colorSkeleton1"], "    ");
            SetValueToGridPLotto((frame_grid_prize4_p_lotto.Content as Grid), new string[50], (Color)Application.Current.Resources["colorSkeleton1"], "       ");
            SetValueToGridPLotto((frame_grid_prize5_p_lotto.Content as Grid), new string[100], (Color)Application.Current.Resources["colorSkeleton1"], "       ");
        }

        /// <summary>
        /// The filled counterpart of the reset calls: it passes a transparent background and null
        /// placeholder text to the four-argument overload.
        /// </summary>
        void SetValueToGridPLotto(Grid grid, string[] dataSet) {
            SetValueToGridPLotto(grid, dataSet, Color.Transparent, null);
        }

        #region Check Lotto By luck_number 
        void Entry_Luck_Number_Check_TextChange(object sender, EventArgs e)
        {
            // The entry's Completed calls this, so the number InitAsyncLottoPage puts in the entry
            // is not checked here; showCheckMenu is true while the page opens the check menu.
            if (this.showCheckMenu == true) return;
            string actuleLuckNumber = (sender as Entry).Text;
            List<int> result = CheckLotto(actuleLuckNumber);
            ShowCheckLottoResult(result, actuleLuckNumber);
        }

        /// <summary>
        /// result[0] selects the message and result[1] indexes prizeLenghtText, which has 26
        /// entries (0 to 25). The prize 1 cases always use entry 0.
        /// </summary>
        void ShowCheckLottoResult(int[] result, string actuleLuckNumber) {
            var prizeLenghtText = new string[]{"1 บาท", "2 บาท", "3 บาท", "4 บาท", "5 บาท", "6 บาท", "7 บาท", "8 บาท", "9 บาท", "10 บาท", "20 บาท", "30 บาท", "40 บาท", "50 บาท", "100 บาท", "200 บาท", "300 บาท", "400 บาท", "500 บาท", "1,000 บาท", "1,500 บาท", "2,000 บาท", "3,000 บาท", "4,000 บาท", "5,000 บาท", "1,000,000 บาท"};
            switch (result[0])
            {
                case PRIZE_1:
                case PRIZE1_CLOSE:
                    // The first prize cases show the typed number with a trailing space. The
                    // three-digit and two-digit cases show the first prize number passed through
                    // PadLeft0 with 3 or 2, and prizes 2 to 5 show the typed number.
                    this.selectLuckNumber = actuleLuckNumber + " ";
                    ShowResultSet(result, Color.Transparent, $"เลขที่คุณตรวจได้รางวัลที่ 1 จำนวนงบ {prizeLenghtText[0]}", "status-1");
                    break;
                case PRIZE_FIRST3:
                    this.selectLuckNumber = LottoManager.PadLeft0(LottoManager.getLottoNumberByPrize(this.lottoModel, PRIZE_1), 3);
                    ShowResultSet(result, (Color)Application.Current.Resources["colorWarning1"], $"เลขที่คุณตรวจถูก 3 ตัวหน้าของเลขรางวัลที่ 1 จึงแสดงค่าอยู่ระหว่าง {prizeLenghtText[result[1]]}", "status-warning");
                    break;
                case LOTTO_LAST3:
                    this.selectLuckNumber = LottoManager.PadLeft0(LottoManager.getLottoNumberByPrize(this.lottoModel, PRIZE_1), 3);
                    ShowResultSet(result, (Color)Application.Current.Resources["colorWarning1"], $"เลขที่คุณตรวจถูก 3 ตัวหลังของเลขรางวัลที่ 1 จึงแสดงค่าอยู่ระหว่าง {prizeLenghtText[result[1]]}", "status-warning");
                    break;
                case PRIZE_LAST2:
                    this.selectLuckNumber = LottoManager.PadLeft0(LottoManager.getLottoNumberByPrize(this.lottoModel, PRIZE_1), 2);
                    ShowResultSet(result, (Color)Application.Current.Resources["colorWarning1"], $"เลขที่คุณตรวจถูก 2 ตัวหลังของเลขรางวัลที่ 1 คิดค่าใช้จ่า {prizeLenghtText[result[1]]}", "status-warning");
                    break;
                case PRIZE_2:
                    this.selectLuckNumber = actuleLuckNumber;
                    ShowResultSet(result, Color.Transparent, $"เลขที่คุณตรวจได้รางวัลที่ 2 จะมีค่าวัลเป็นตัวแทนรางวัล<br>เลขท้าย 3 ตัว จำนวนเงิน {prizeLenghtText[result[1]]}", "status-1");
                    break;
                case PRIZE_3:
                    this.selectLuckNumber = actuleLuckNumber;
                    ShowResultSet(result, Color.Transparent, $"เลขที่คุณตรวจได้รางวัลที่ 3 จะมีค่าวัลเป็นตัวแทนรางวัล<br>เลขท้าย 3 ตัว จำนวนเงิน {prizeLenghtText[result[1]]}", "status-1");
                    break;
                case PRIZE_4:
                    this.selectLuckNumber = actuleLuckNumber;
                    ShowResultSet(result, Color.Transparent, $"เลขที่คุณตรวจได้รางวัลที่ 4 จะมีค่าวัลเป็นตัวแทนรางวัล<br>เลขท้าย 3 ตัว จำนวนเงิน {prizeLenghtText[result[1]]}", "status-1");
                    break;
                case PRIZE_5:
                    this.selectLuckNumber = actuleLuckNumber;
                    ShowResultSet(result, Color.Transparent, $"เลขที่คุณตรวจได้รางวัลที่ 5 จะมีค่าวัลเป็นตัวแทนรางวัล<br>เลขท้าย 3 ตัว จำนวนเงิน {prizeLenghtText[result[1]]}", "status-1");
                    break;
                // Covers PRIZE_NOT_READY, PRIZE_ERROR and any other code. The error image is set
                // at once, with no skeleton step.
                default:
                    var widthBase = Application.Current.MainPage.Width;
                    this.image_result_check.WidthRequest = 300/ (widthBase / 279.785f);
                    this.label_number_check.Text = actuleLuckNumber + "";
                    this.label_result_noti.Text = $"เลขดังกล่าว ไม่เข้ารางวัลใด ๆ";
                    this.image_result_check.Source = "status-error";
                    this.layout_result_desc.BackgroundColor = Color.Transparent;
                    this.result_menu_check.BackgroundColor = Color.Transparent;
                    break;
            }
            // For an empty number this colour is applied after the switch. In the prize cases, the
            // timer in ShowResultSet later sets it back to Transparent.
            if (actuleLuckNumber.Equals("")) this.result_menu_check.BackgroundColor = (Color)Application.Current.Resources["colorPrimary"];
        }

        /// <summary>
        /// Shows the result in two steps. First it sets skeleton text, a white background and a
        /// different image source; then a one-shot timer writes the real text and colours.
        /// </summary>
        private void ShowResultSet(int[] result, Color color, string textDesc, string imgName) {
            var widthBase = Application.Current.MainPage.Width;
            this.image_result_check.WidthRequest = 300/ (widthBase / 279.775f);
            this.label_number_check.Text = "        ";
            this.label_result_noti.Text = "                 ";
            this.image_result_check.Source = "source://icon-code/" + imgName;
            this.layout_result_desc.BackgroundColor = (Color)Application.Current.Resources["colorSkeleton1"];
            this.result_menu_check.BackgroundColor = Color.White;
            // Device.StartTimer runs the callback on the UI thread, and returning false stops it
            // after one run. selectLuckNumber is read when the callback fires, not when the timer
            // is set.
            Device.StartTimer(TimeSpan.FromMilliseconds(1), () => {
                // The same width as the first step: 300 at a page width of 279.775, smaller on a
                // wider screen.
                this.image_result_check.WidthRequest = 300/ (widthBase / 279.775f);
                this.label_number_check.Text = "เลขคุณ " + this.selectLuckNumber;
                this.label_result_noti.Text = textDesc;
                this.image_result_check.Source = "icon-code/" + imgName;
                this.result_menu_check.BackgroundColor = Color.Transparent;
                this.layout_result_desc.BackgroundColor = color;
                return false;
            });
        }

        #endregion Check Lotto By luck_number
        #endregion
    }
}
