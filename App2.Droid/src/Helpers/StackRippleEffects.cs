using Android.Content.Res;
using Android.Graphics.Drawables;
using App2.Droid.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AButton = Android.Widget.Button;

namespace App2.Droid.Helpers
{
    /// <summary>
    /// Stack ripple effects.
    /// </summary>
    class StackRippleEffects : PlatformEffect
    {
        #region Overrides

        /// <summary>
        /// On attached.
        /// </summary>
        protected override void OnAttached()
        {
            (Control ?? Container).SetBackgroundResource(Resource.Drawable.bg_ontouch); 
        }

        /// <summary>
        /// On detached.
        /// </summary>
        protected override void OnDetached()
        {
        }
        #endregion
    }
}
