/*
 * Fills a GradientColorStackLayout with a diagonal linear gradient on Android. OnElementChanged
 * copies the start and end colours from the element. DispatchDraw then paints the gradient over
 * the whole canvas before the base call draws the children on top of it.
 */
using System;
using Android.Content;
using Android.Graphics;
using App2.CustomViews;
using App2.Droid.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(GradientColorStackLayout), typeof(GradientColorStackLayoutRenderer))]
namespace App2.Droid.CustomViews
{
    public class GradientColorStackLayoutRenderer : VisualElementRenderer<StackLayout>
    {
        public GradientColorStackLayoutRenderer(Context context) : base(context) { }

        Xamarin.Forms.Color StartColor { get; set; }
        Xamarin.Forms.Color EndColor { get; set; }
        int StyleColor { get; set; }
        protected override void DispatchDraw(Canvas canvas)
        {
            // The gradient runs from StartColor at the bottom-left corner (0, Height) to EndColor
            // at the top-right corner (Width, 0); on a 200x100 view, for example, it goes from
            // (0,100) to (200,0).
            LinearGradient LG = new LinearGradient(0, Height, Width, 0, StartColor.ToAndroid(), EndColor.ToAndroid(), Shader.TileMode.Mirror);

            Paint paint = new Paint
            {
                Dither = true,
            };
            paint.SetShader(LG);

            canvas.DrawPaint(paint);
            base.DispatchDraw(canvas);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<StackLayout> e)
        {
            base.OnElementChanged(e);
            if (Element == null)
            {
                return;
            }
            try
            {
                var gradientLayout = e.NewElement as GradientColorStackLayout;
                StartColor = gradientLayout.StartColor;
                EndColor = gradientLayout.EndColor;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("ERROR:", ex.Message);
            }
        }

    }
}
