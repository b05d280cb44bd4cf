using Xamarin.Forms;

namespace App2.CustomViews
{
    /// <summary>
    /// A label whose Android renderer sets its letter spacing (in em).
    /// </summary>
    public class LetterSpacingLabel : Label
    {
        public static readonly BindableProperty LetterSpacingProperty = BindableProperty.Create(nameof(LetterSpacing), typeof(float), typeof(LetterSpacingLabel), 0f);

        public float LetterSpacing
        {
            get { return (float)GetValue(LetterSpacingProperty); }
            set { SetValue(LetterSpacingProperty, value); }
        }
    }
}
