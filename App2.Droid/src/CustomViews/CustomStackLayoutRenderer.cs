/*
 * Gives every CustomStackLayout a fixed drawable background on Android, set when the renderer is
 * first bound.
 */
using Android.Content;
using App2.CustomViews;
using App2.Droid.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomStackLayout), typeof(CustomStackLayoutRenderer))]
namespace App2.Droid.CustomViews
{
    public class CustomStackLayoutRenderer : VisualElementRenderer<StackLayout>
    {
        public CustomStackLayoutRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<StackLayout> e)
        {
            base.OnElementChanged(e);
            // OldElement is null only on the first binding, so the background is set once and not
            // reapplied when the element is swapped.
            if (e.OldElement == null)
            {
                SetBackgroundResource(Resource.Drawable.round_border_min);
            }
        }
    }
}
