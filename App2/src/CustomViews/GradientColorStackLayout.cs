using Xamarin.Forms;

namespace App2.CustomViews
{
    /// <summary>
    /// A panel whose Android renderer paints a gradient from StartColor to EndColor behind it.
    /// </summary>
    public class GradientColorStackLayout : StackLayout
    {
        public static readonly BindableProperty StartColorProperty = BindableProperty.Create(nameof(StartColor), typeof(Color), typeof(GradientColorStackLayout), Color.White);
        public static readonly BindableProperty EndColorProperty = BindableProperty.Create(nameof(EndColor), typeof(Color), typeof(GradientColorStackLayout), Color.White);

        public Color StartColor
        {
            get { return (Color)GetValue(StartColorProperty); }
            set { SetValue(StartColorProperty, value); }
        }

        public Color EndColor
        {
            get { return (Color)GetValue(EndColorProperty); }
            set { SetValue(EndColorProperty, value); }
        }
    }
}
