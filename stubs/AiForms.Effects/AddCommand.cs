// Stand-in for the AiForms.Effects package, which NuGet does not serve here: the attached
// AddCommand properties that the app's styles set. The touch effect they switch on is the
// platform's, and the phone stand-in draws none.
using Xamarin.Forms;

namespace AiForms.Effects
{
    public static class AddCommand
    {
        public static readonly BindableProperty OnProperty = BindableProperty.CreateAttached("On", typeof(bool), typeof(AddCommand), false);
        public static readonly BindableProperty EffectColorProperty = BindableProperty.CreateAttached("EffectColor", typeof(Color), typeof(AddCommand), Color.Default);

        public static bool GetOn(BindableObject view) => (bool)view.GetValue(OnProperty);

        public static Color GetEffectColor(BindableObject view) => (Color)view.GetValue(EffectColorProperty);
    }
}
