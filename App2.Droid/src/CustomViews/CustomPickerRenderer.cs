/*
 * Replaces the native background of every Xamarin.Forms Picker on Android with a bare
 * GradientDrawable, so the platform's default background is no longer drawn.
 */
using Android.Graphics.Drawables;
using App2.Droid.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Picker), typeof(CustomPickerRenderer))]
namespace App2.Droid.CustomViews
{
    class CustomPickerRenderer : PickerRenderer
    {
        public CustomPickerRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                // A GradientDrawable with no colour set and a zero-width transparent stroke draws
                // nothing visible.
                GradientDrawable gradientDrawable = new GradientDrawable();
                gradientDrawable.SetStroke(0, Android.Graphics.Color.Transparent);
                Control.SetBackground(gradientDrawable);
            }
        }
    }
}
