/*
 * Bundles public references to six Xamarin.Forms views: two stack layouts, three labels and a
 * grid.
 */
using Xamarin.Forms;
using Plugin.Share;
using Plugin.Share.Abstractions;

namespace App2.Pages
{
    public class PeriodItemModel
    {
        public StackLayout stackItem;
        public StackLayout stackBg;
        public Label labelDate;
        public Label labelIsNew;
        public Label labelPrize1;
        public Grid gridPrize;
        

        /// <summary>
        /// Assigns nothing, so each view stays null until a caller sets it.
        /// </summary>
        public PeriodItemModel()
        {
        }
    }
}
