/*
 * Applies a LetterSpacingLabel's LetterSpacing value to the native Android text view and removes
 * its font padding and view padding, so the text sits tightly in its bounds.
 */
using Android.Content;
using App2.CustomViews;
using App2.Droid.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(LetterSpacingLabel), typeof(LetterSpacingLabelRenderer))]
namespace App2.Droid.CustomViews
{
    public class LetterSpacingLabelRenderer : LabelRenderer
    {
        public LetterSpacingLabelRenderer(Context context) : base(context)
        {
        }

        protected LetterSpacingLabel LetterSpacingLabel { get; private set; }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                LetterSpacingLabel = (LetterSpacingLabel)Element;
            }
            // The value goes straight to the Android property, which is measured in ems, so 0.1
            // adds a tenth of the text size between letters.
            float letterSpacing = LetterSpacingLabel.LetterSpacing;
            Control.LetterSpacing = letterSpacing;
            Control.SetIncludeFontPadding(false);
            Control.SetPadding(0, 0, 0, 0);

            UpdateLayout();
        }
    }
}
