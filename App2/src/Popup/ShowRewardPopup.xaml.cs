/*
 * Shows a result text that arrives over MessagingCenter under CALL and tints its frame by which
 * fixed text came. The button broadcasts "close" under BACK, then removes the popup from the popup
 * stack.
 */
using Rg.Plugins.Popup.Pages;
using System;
using App2.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowRewardPopup : PopupPage
    {
        public static readonly string CALL = "ShowRewardPopup_Call";
        public static readonly string BACK = "ShowRewardPopup_Back";

        public ShowRewardPopup()
        {
            InitializeComponent();
            // Every string message sent with the CALL key updates this page, so the sender chooses
            // both the colour and the label text.
            MessagingCenter.Subscribe<string>(this, CALL, (value) => {
                if (value.Equals("ผิดพลาด"))
                {
                    show_reward_frame.BackgroundColor = Color.Red;
                }
                else if (value.Equals("คุณไม่ถูกรางวัล"))
                {
                    show_reward_frame.BackgroundColor = Color.Plum;
                }
                else
                {
                    // Any text that matches neither fixed string falls through to green.
                    show_reward_frame.BackgroundColor = Color.PaleGreen;
                }
                show_reward_label.Text = value;
            });

        }

        void Button_Clicked(object sender, EventArgs e)
        {
            ViewManager.Click_Effect(sender as View);

            // Listeners on BACK are told before the popup is popped.
            MessagingCenter.Send<string>("close", BACK);
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
    }
}
