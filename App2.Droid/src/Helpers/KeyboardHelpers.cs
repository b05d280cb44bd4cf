/*
 * Hides the on-screen keyboard for the shared code through the Xamarin.Forms DependencyService,
 * using the current Forms context as the activity.
 */
using Android.Views.InputMethods;
using App2.Droid.Helpers;
using App2.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(KeyboardHelpers))]

namespace App2.Droid.Helpers
{
    public class KeyboardHelpers : IKeyboardHelper
    {
        public void HideKeyboard()
        {
            var context = Xamarin.Forms.Forms.Context;
            var inputMethodManager = context.GetSystemService(Android.Content.Context.InputMethodService) as InputMethodManager;
            if (inputMethodManager != null && context is Android.App.Activity)
            {
                var activity = context as Android.App.Activity;
                // CurrentFocus is null when no view has focus, and in that case a null token is
                // passed on.
                var token = activity.CurrentFocus?.WindowToken;
                inputMethodManager.HideSoftInputFromWindow(token, HideSoftInputFlags.None);
                activity.Window.DecorView.ClearFocus();
            }
        }
    }
}
