// Stand-in for the Rg.Plugins.Popup package, which NuGet does not serve here: the popup page, its
// scale animation, the popup navigation and the Android Init, with the members the app calls.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        /// <summary>
        /// The Android setup; the phone stand-in shows popups from PopupNavigation itself.
        /// </summary>
        public static void Init(object context)
        {
        }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    /// <summary>
    /// A page shown over the current one.
    /// </summary>
    public class PopupPage : ContentPage
    {
        public ScaleAnimation Animation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }

    /// <summary>
    /// How a popup scales in and out; the settings only, as the phone stand-in draws nothing.
    /// </summary>
    public class ScaleAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    /// <summary>
    /// The stack of shown popups, the newest last.
    /// </summary>
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => stack;

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            stack.Add(page);
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (stack.Count > 0) stack.RemoveAt(stack.Count - 1);
            return Task.CompletedTask;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    /// <summary>
    /// The package's INavigation extensions: a page's navigation shows a popup on PopupNavigation.
    /// </summary>
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
        {
            return PopupNavigation.Instance.PushAsync(page, animate);
        }
    }
}
