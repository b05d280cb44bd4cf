using Xamarin.Forms;

namespace App2.Utils
{
    public static class ViewManager
    {
        /// <summary>
        /// A short press effect: the view fades out half way and back.
        /// </summary>
        public static async void Click_Effect(View view)
        {
            await view.FadeTo(0.5, 100);
            await view.FadeTo(1, 100);
        }
    }
}
