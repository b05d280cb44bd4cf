/*
 * Android renderer for CustomEntry that, once a new element is attached, can swap the native
 * control's background for a rounded rectangle built from the element's colours, border and corner
 * radius, then sets 8dp horizontal padding. DpToPixels turns dp values into pixels using the
 * screen density.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using App2.CustomViews;
using App2.Droid.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomEntry), typeof(CustomEntryRenderer))]
namespace App2.Droid.CustomViews
{
    public class CustomEntryRenderer : EntryRenderer
    {
        public CustomEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            // A null NewElement means the renderer is being detached, so there is nothing to
            // style.
            if(e.NewElement != null)
            {
                var element = (CustomEntry)Element;
                if (element.IsCurvedCornersEnabled)
                {
                    GradientDrawable gradient = new GradientDrawable();
                    gradient.SetShape(Android.Graphics.Drawables.ShapeType.Rectangle);
                    gradient.SetColor(element.BackgroundColor.ToAndroid());
                    gradient.SetStroke(element.BorderWidth, element.BorderColor.ToAndroid());
                    // Corner radius is given in dp and scaled, e.g. 10dp at density 2 becomes
                    // 20px.
                    gradient.SetCornerRadius(DpToPixels(this.Context, Convert.ToSingle(element.CornerRadius)));
                    Control.SetBackground(gradient);
                }
                // Only left and right padding change; the current top and bottom padding are kept.
                Control.SetPadding((int)DpToPixels(this.Context, 8), Control.PaddingTop, (int)DpToPixels(this.Context, 8), Control.PaddingBottom);
            }
        }

        public static float DpToPixels(Context context, float valueInDp)
        {
            DisplayMetrics metrics = context.Resources.DisplayMetrics;
            // Density scaling, e.g. 8dp at density 3 gives 24px.
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, valueInDp, metrics);
        }
    }
}
