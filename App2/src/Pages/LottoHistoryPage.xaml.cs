/*
 * Shows a scrolling history of lottery draws as cards that start as placeholder skeletons and are
 * filled in one draw at a time. When the page appears, InitAsync loads the date list (unless one
 * was passed in) and a date lookup off the UI thread, then asks createAndLoadPeriodItem for five
 * cards; scrolling near the bottom asks for ten more. createAndLoadPeriodItem pads the list with
 * blank cards from CreateStackPeriodItem, fetches each draw in date order and hands it to
 * setValueToPeriodItem, which finds the labels by their position in the card tree. The fields
 * periodLoadedCount and DATA_LOADING carry the paging state between these calls, and tapping a
 * filled card replaces the app's main page with one for that draw.
 */
using App2.CustomViews;
using App2.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace App2.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LottoHistoryPage : ContentPage
    {
        /// <summary>
        /// Draw dates in display order, so card i shows dates[i]. Null until InitAsync loads it
        /// when the constructor got none.
        /// </summary>
        List<string> dates;
        /// <summary>
        /// Only checked for null: once set, InitAsync treats the page as started and does nothing
        /// on later appearances.
        /// </summary>
        Dictionary<string, string> DATES_DIC;
        /// <summary>
        /// Number of cards filled so far, which is also the index of the next card and date to
        /// fill.
        /// </summary>
        int periodLoadedCount = 0;
        bool DATA_LOADING = true;

        /// <summary>
        /// dates may be null; InitAsync then loads the list itself.
        /// </summary>
        public LottoHistoryPage(List<string> dates)
        {
            // Set before InitializeComponent so any bindings in the page markup resolve against
            // this page's own properties.
            BindingContext = this;
            InitializeComponent();
            this.dates = dates;
        }

        /// <summary>
        /// Builds a fresh list of five placeholder cards on each get, the first with the
        /// latest-draw look. Five matches the first batch InitAsync asks for, so when this layout
        /// is the list's content that batch adds no cards.
        /// </summary>
        public StackLayout bindingFrameLottoHistoryList
        {
            get
            {
                StackLayout items = new StackLayout();
                items.Children.Add(CreateStackPeriodItem(true));
                items.Children.Add(CreateStackPeriodItem(false));
                items.Children.Add(CreateStackPeriodItem(false));
                items.Children.Add(CreateStackPeriodItem(false));
                items.Children.Add(CreateStackPeriodItem(false));
                return items;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            InitAsync();
        }

        /// <summary>
        /// If either load throws, the warning is logged, DATES_DIC stays null and DATA_LOADING
        /// stays true, so no batch runs and the next OnAppearing tries again; a date list already
        /// loaded is kept.
        /// </summary>
        private async void InitAsync()
        {
            try
            {
                // Once the dates are in, the first batch has started and may still be awaiting;
                // clearing the flag again would start a second one beside it.
                if (DATES_DIC != null) return;
                if (dates == null)
                    dates = await Task.Run(() => LottoManager.LoadLottoDateList());
                DATES_DIC = await Task.Run(() => LottoManager.LoadDateList(dates));
                DATA_LOADING = false;
                createAndLoadPeriodItem(5);
            } catch (Exception e)
            {
                Log.Warning("Error Init", e.ToString());
            }
        }

        /// <summary>
        /// count is the most cards one batch fills; fewer are filled when the dates run out.
        /// </summary>
        private async void createAndLoadPeriodItem(int count)
        {
            try
            {
                // DATA_LOADING starts true, so scroll events that arrive before InitAsync finishes
                // do nothing. The flag also blocks a second batch while one is still awaiting.
                // Nothing is loaded once every date has its card filled.
                if (!DATA_LOADING && periodLoadedCount < dates.Count)
                {
                    DATA_LOADING = true;
                    // With 5 cards loaded, count 10 and 12 dates, maxCount is 15 and is cut to 12,
                    // so this batch fills indices 5 to 11, seven cards.
                    var maxCount = periodLoadedCount + count;
                    if(maxCount > dates.Count) { maxCount = dates.Count; }
                    // Pads the list with blank placeholder cards up to maxCount so every card this
                    // batch fills already exists; cards already there are reused.
                    while(((StackLayout)frame_lotto_history_list.Content).Children.Count < maxCount)
                    {
                        ((StackLayout)frame_lotto_history_list.Content).Children.Add(CreateStackPeriodItem(false));
                    }
                    // Each pass fills the card at index periodLoadedCount, so card order follows
                    // the order of dates. The batch ends at maxCount, the last date at most.
                    for (var i = 0; i < count && periodLoadedCount < maxCount; i++)
                    {
                        // Each draw is built on a worker thread and awaited in turn, so cards fill
                        // one after another rather than all at once.
                        var lottoModel = await Task.Run(() => LottoManager.createLottoModel(dates[periodLoadedCount]));
                        // setValueToPeriodItem catches its own errors, so a card that fails to
                        // fill is still counted and the batch moves on to the next date.
                        setValueToPeriodItem(periodLoadedCount, lottoModel);
                        periodLoadedCount++;
                    }
                    DATA_LOADING = false;
                }
            }
            catch(Exception e)
            {
                // A failed fetch ends the batch; the next scroll loads from the same card again.
                DATA_LOADING = false;
                Log.Warning("createAndLoadPeriodItem",e.ToString());
            }
        }

        /// <summary>
        /// Builds one placeholder card from a fresh LottoModel whose prize texts are runs of
        /// spaces, so each label has text for its skeleton background colour to fill. isNew picks
        /// the first-card look: colorSkeleton1, a gradient and an extra label beside the date tag;
        /// other cards use colorSkeleton2 and plain white.
        /// </summary>
        private StackLayout CreateStackPeriodItem(bool isNew)
        {
            Color bgColor = Color.Transparent;
            if (isNew) bgColor = (Color)Application.Current.Resources["colorSkeleton1"];
            else bgColor = (Color)Application.Current.Resources["colorSkeleton2"];
            var lottoModel = new LottoModel();
            lottoModel.prize_1 = "            ";
            lottoModel.prize_first3 = new string[2] { "      ", "      " };
            lottoModel.prize_last3 = new string[2] { "      ", "      " };
            lottoModel.prize_last2 = "    ";

            // The tree built here is read back by index in setValueToPeriodItem: container, then
            // Frame, then content, whose children are [0] the date row, [1] the first-prize label,
            // [2] the header grid and [3] the value grid. Changing this order breaks the lookups
            // there.
            var container = new StackLayout { StyleClass = new List<string> { "layout-lotto-period" } };
            var content = new GradientColorStackLayout
            {
                StyleClass = new List<string>{
                    "content-lotto-period"
                },
                StartColor = isNew?Color.FromHex("#a5bff4"):Color.White,
                EndColor = isNew ? Color.FromHex("#befafb") : Color.White,
                ClassId = lottoModel.date
            };
            var framePeriod = new Frame() { StyleClass = new List<string> { "frame-lotto-period" } };
            framePeriod.Content = content;
            container.Children.Add(framePeriod);

            Label label = new Label() { StyleClass = new List<string> { "label-period-date" } };
            // A null date gives a blank run of spaces instead of a formatted date.
            label.Text = lottoModel.date == null ? "                 " : "งวด " + LottoManager.formatDate(lottoModel.date);
            Frame periodFrame = new Frame() { StyleClass = new List<string> { "tag-period-date" } };
            periodFrame.Content = label;

            StackLayout stackTop = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 12 };
            stackTop.Children.Add(periodFrame);
            if (isNew) stackTop.Children.Add(new Label { Text = "งวดล่าสุด", FontSize = 18, VerticalOptions = LayoutOptions.Center, VerticalTextAlignment = TextAlignment.Center });
            content.Children.Add(stackTop);

            Label prize1Label = new LetterSpacingLabel() { Text = lottoModel.prize_1, LetterSpacing = 0.2f, BackgroundColor = bgColor, StyleClass = new List<string> { "label-prize1" } };
            content.Children.Add(prize1Label);

            Grid gridPrize = new Grid() { StyleClass = new List<string> { "grid-prize-etc" } };
            Label gridHeaderCell1 = new Label() { Text = "เลขหน้า 3 ตัว", StyleClass = new List<string> { "label-prize-tag" } };
            Label gridHeaderCell2 = new Label() { Text = "เลขท้าย 3 ตัว", StyleClass = new List<string> { "label-prize-tag" } };
            Label gridHeaderCell5 = new Label() { Text = "เลขท้าย 2 ตัว", StyleClass = new List<string> { "label-prize-tag" } };
            gridPrize.Children.Add(gridHeaderCell1, 0, 0);
            gridPrize.Children.Add(gridHeaderCell2, 1, 0);
            gridPrize.Children.Add(gridHeaderCell5, 2, 0);
            var stackGridHeader = new StackLayout() { StyleClass = new List<string> { "stack-clipping" } };
            stackGridHeader.Children.Add(gridPrize);
            content.Children.Add(stackGridHeader);

            gridPrize = new Grid() { StyleClass = new List<string> { "grid-prize-etc" } };
            Label gridCell1 = new Label() { Text = lottoModel.prize_first3[0], StyleClass = new List<string> { "label-prize" }, BackgroundColor = bgColor };
            Label gridCell2 = new Label() { Text = lottoModel.prize_first3[1], StyleClass = new List<string> { "label-prize" }, BackgroundColor = bgColor };
            Label gridCell3 = new Label() { Text = lottoModel.prize_last3[0], StyleClass = new List<string> { "label-prize" }, BackgroundColor = bgColor };
            Label gridCell4 = new Label() { Text = lottoModel.prize_last3[1], StyleClass = new List<string> { "label-prize" }, BackgroundColor = bgColor };
            Label gridCell5 = new Label() { Text = lottoModel.prize_last2, StyleClass = new List<string> { "label-prize" }, BackgroundColor = bgColor };
            gridPrize.Children.Add(gridCell1, 0, 0);
            gridPrize.Children.Add(gridCell2, 1, 0);
            gridPrize.Children.Add(gridCell3, 2, 0);
            gridPrize.Children.Add(gridCell4, 3, 0);
            gridPrize.Children.Add(gridCell5, 4, 0);
            // Column 5 gets an empty label, so the value grid holds six children while
            // setValueToPeriodItem fills only indices 0 to 4.
            gridPrize.Children.Add(new Label(), 5, 0);

            stackGridHeader = new StackLayout() { StyleClass = new List<string> { "stack-clipping" } };
            stackGridHeader.Children.Add(gridPrize);
            content.Children.Add(stackGridHeader);

            return container;

        }

        /// <summary>
        /// position is the card's index in the list. The card is found by walking the fixed tree
        /// from CreateStackPeriodItem; clearing each background removes the skeleton look, and the
        /// texts come from lottoModel.
        /// </summary>
        public void setValueToPeriodItem(int position, LottoModel lottoModel)
        {
            try
            {
                StackLayout stackPeriodList = (StackLayout)frame_lotto_history_list.Content;
                // A position past the last card returns with nothing changed: with 5 cards,
                // position 5 gives 4 < 5.
                if (stackPeriodList.Children.Count - 1 < position) return;
                GradientColorStackLayout content = (GradientColorStackLayout)((Frame)((StackLayout)stackPeriodList.Children[position]).Children[0]).Content;
                Log.Warning("setValueToPeriodItem", content.ToString());
                Label labelPeriodDate = (Label)((Frame)((StackLayout)content.Children[0]).Children[0]).Content;
                LetterSpacingLabel labelPrize1 = (LetterSpacingLabel)content.Children[1];
                var gridPrize = (Grid)((StackLayout)content.Children[3]).Children[0];
                
                labelPeriodDate.BackgroundColor = Color.Transparent;
                labelPeriodDate.Text = "งวด " + LottoManager.formatDate(lottoModel.date);

                labelPrize1.BackgroundColor = Color.Transparent;
                labelPrize1.Text = lottoModel.prize_1;

                ((Label)gridPrize.Children[0]).BackgroundColor = Color.Transparent;
                ((Label)gridPrize.Children[0]).Text = lottoModel.prize_first3[0];
                ((Label)gridPrize.Children[1]).BackgroundColor = Color.Transparent;
                ((Label)gridPrize.Children[1]).Text = lottoModel.prize_first3[1];
                ((Label)gridPrize.Children[2]).BackgroundColor = Color.Transparent;
                ((Label)gridPrize.Children[2]).Text = lottoModel.prize_last3[0];
                ((Label)gridPrize.Children[3]).BackgroundColor = Color.Transparent;
                ((Label)gridPrize.Children[3]).Text = lottoModel.prize_last3[1];
                ((Label)gridPrize.Children[4]).BackgroundColor = Color.Transparent;
                ((Label)gridPrize.Children[4]).Text = lottoModel.prize_last2;
                
                // The handler replaces the whole main page rather than pushing onto this page's
                // navigation stack, passing along the date list and this card's date.
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    ViewManager.Click_Effect((View)s);
                    Application.Current.MainPage = new NavigationPage(new MainPage(2, dates, lottoModel.date,""));
                };
                content.GestureRecognizers.Add(tapGestureRecognizer);

            }
            catch (Exception e)
            {
                // Any failure, such as a cast on a changed card layout, is only logged; the card
                // keeps whatever was already set.
                Log.Warning("error setValueToPeriodItem", e.ToString());
            }
        }

        private void Button_Back_Clicked(object sender, EventArgs e)
        {
            // Not awaited, so the handler returns at once while the pop runs.
            Navigation.PopToRootAsync();
        }


        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Fires within 10 units of the bottom: with content 2000 high and a view 800 high, any
            // ScrollY of 1190 or more asks for a batch. Repeated events there are absorbed by
            // DATA_LOADING.
            if (main_scroll_view.ScrollY + 10 >= (main_scroll_view.ContentSize.Height - main_scroll_view.Height))
            {
                createAndLoadPeriodItem(10);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            Navigation.PopToRootAsync();
            // Returning true tells the platform the back press is handled, so only PopToRootAsync
            // runs.
            return true;
        }

    }
}
