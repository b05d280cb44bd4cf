/*
 * Sets the Android background of a CustomFrameShadow frame to one of two drawable resources,
 * chosen by the element's ShadowType each time a new element is attached.
 */
using Android.Content;
using App2.CustomViews;
using App2.Droid.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomFrameShadow), typeof(CustomFrameShadowRenderer))]
namespace App2.Droid.CustomViews
{
    public class CustomFrameShadowRenderer : VisualElementRenderer<Frame>
    {
        public CustomFrameShadowRenderer(Context context) : base(context)
        {
        }

        protected CustomFrameShadow CustomFrameShadow { get; private set; }

        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                // The export attribute maps this renderer to CustomFrameShadow, so Element can be
                // cast to that type here.
                CustomFrameShadow = (CustomFrameShadow)Element;
            }
            if (e.NewElement != null)
            {
                // Only Primary gets the primary shadow drawable; every other ShadowType value
                // falls back to the default one.
                if(CustomFrameShadow.ShadowType == CustomFrameShadow.CustomShadowType.Primary)
                {
                    ViewGroup.SetBackgroundResource(Resource.Drawable.shadow_frame_primary);
                }
                else
                {
                    ViewGroup.SetBackgroundResource(Resource.Drawable.shadow_frame_default);
                }               
            }
        }
    }
}
