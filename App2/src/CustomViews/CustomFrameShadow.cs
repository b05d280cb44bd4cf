using Xamarin.Forms;

namespace App2.CustomViews
{
    /// <summary>
    /// A frame whose Android renderer gives it the shadow background of its ShadowType.
    /// </summary>
    public class CustomFrameShadow : Frame
    {
        public enum CustomShadowType { Default, Primary }

        public static readonly BindableProperty ShadowTypeProperty = BindableProperty.Create(nameof(ShadowType), typeof(CustomShadowType), typeof(CustomFrameShadow), CustomShadowType.Default);

        public CustomShadowType ShadowType
        {
            get { return (CustomShadowType)GetValue(ShadowTypeProperty); }
            set { SetValue(ShadowTypeProperty, value); }
        }
    }
}
