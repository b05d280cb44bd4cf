using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            MainPage = new NavigationPage(new MainPage());
        }

        /// <summary>
        /// Opened from a notification: the main page starts on the news page showing url.
        /// </summary>
        public App(string url)
        {
            InitializeComponent();
            MainPage = new NavigationPage(new MainPage(url));
        }
    }
}
