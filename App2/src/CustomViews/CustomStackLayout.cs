using Xamarin.Forms;

namespace App2.CustomViews
{
    /// <summary>
    /// A panel whose Android renderer gives it a rounded border.
    /// </summary>
    public class CustomStackLayout : StackLayout
    {
    }
}
