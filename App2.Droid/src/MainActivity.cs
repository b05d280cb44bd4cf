using Android.App;
using Android.Content;
using Android.OS;
using App2.Droid.Services;
using Xamarin.Forms.Platform.Android;

namespace App2.Droid
{
    [Activity(Label = "App2", MainLauncher = true, LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Rg.Plugins.Popup.Popup.Init(this);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            ZXing.Net.Mobile.Forms.Android.Platform.Init();
            LoadApp(Intent);
            StartService(new Intent(this, typeof(MyBackgroundService)));
        }

        // A notification's intent (SingleTop | ClearTop) comes here while the app runs.
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            if (intent.GetStringExtra("url") != null) LoadApp(intent);
        }

        // An intent with a url extra opens the app on the news page with that url.
        void LoadApp(Intent intent)
        {
            string url = intent.GetStringExtra("url");
            LoadApplication(url == null ? new App() : new App(url));
        }
    }
}
