using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using App2.CustomViews;
using App2.Droid;
using App2.Droid.CustomViews;
using App2.Droid.Helpers;
using App2.Droid.Services;
using App2.Helpers;
using App2.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Color = Xamarin.Forms.Color;

namespace App2.Tests
{
    public class AndroidTests : PhoneTest
    {
        /// <summary>
        /// Casts the value of the first phone.Renderers entry whose element key matches. First
        /// throws when no rendered element matches, and the cast throws when the renderer is
        /// another type, so the test fails at the lookup itself.
        /// </summary>
        T Renderer<T>(System.Func<Element, bool> which) => (T)phone.Renderers.First(r => which(r.Key)).Value;

        [Fact]
        public void RenderersGiveTheMainPageViewsTheirBackgrounds()
        {
            Launch();
            var entry = Renderer<CustomEntryRenderer>(e => e is CustomEntry);
            var border = Assert.IsType<GradientDrawable>(entry.Control.Background);
            // Corner radius 20 and left padding 8 are both multiplied by 2.625, and the padding is
            // truncated to an int (8 × 2.625 = 21). The border is 2 wide, in the given purple, on
            // white.
            Assert.Equal(20 * 2.625f, border.CornerRadius);
            Assert.Equal(2, border.StrokeWidth);
            Assert.Equal(Color.FromHex("#7863fe").ToAndroid(), border.StrokeColor);
            Assert.Equal(Color.White.ToAndroid(), border.Color);
            Assert.Equal((int)(8 * 2.625f), entry.Control.PaddingLeft);
            // The two shadow frames are told apart by their ShadowType, and each one is expected
            // to use its own drawable resource.
            Assert.Equal(Resource.Drawable.shadow_frame_primary, Renderer<CustomFrameShadowRenderer>(e => (e as CustomFrameShadow)?.ShadowType == CustomFrameShadow.CustomShadowType.Primary).BackgroundResource);
            Assert.Equal(Resource.Drawable.shadow_frame_default, Renderer<CustomFrameShadowRenderer>(e => (e as CustomFrameShadow)?.ShadowType == CustomFrameShadow.CustomShadowType.Default).BackgroundResource);
            Assert.Equal(Resource.Drawable.round_border_min, Renderer<CustomStackLayoutRenderer>(e => e is CustomStackLayout).BackgroundResource);
        }

        [Fact]
        public void RenderersPaintTheHistoryCards()
        {
            Launch();
            // Opening the history view puts the gradient stack layout and the letter-spacing label
            // on screen, so their renderers exist for the lookups below.
            phone.Run("tap ตรวจหวยย้อนหลัง");
            var canvas = new Canvas();
            // Draw is called directly on a fresh Canvas. Single requires exactly one paint
            // operation, and its shader must be a linear gradient between the two hex colours.
            Renderer<GradientColorStackLayoutRenderer>(e => e is GradientColorStackLayout).Draw(canvas);
            var gradient = Assert.IsType<LinearGradient>(canvas.Painted.Single().Shader);
            Assert.Equal((Color.FromHex("#a5bff4").ToAndroid(), Color.FromHex("#befafb").ToAndroid()), (gradient.Color0, gradient.Color1));
            var label = Renderer<LetterSpacingLabelRenderer>(e => e is LetterSpacingLabel).Control;
            Assert.Equal(0.2f, label.LetterSpacing);
            Assert.False(label.IncludeFontPadding);
        }

        [Fact]
        public void PickersGetABorderlessBackground()
        {
            Launch();
            var picker = new Picker();
            // The picker is pushed on a bare page outside the app's own screens. phone.Screen()
            // then renders it, so its renderer can be looked up.
            Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new ContentPage { Content = picker });
            phone.Screen();
            var background = Assert.IsType<GradientDrawable>(((ViewRenderer<Picker, EditText>)phone.Renderers[picker]).Control.Background);
            // Borderless here means a GradientDrawable whose stroke has width 0 and a transparent
            // colour.
            Assert.Equal((0, Android.Graphics.Color.Transparent), (background.StrokeWidth, background.StrokeColor));
        }

        [Fact]
        public void ClosingTheCheckMenuReachesTheKeyboardHelper()
        {
            Launch();
            phone.Run("tap ผลรางวัลทั้งหมด");
            Assert.IsType<KeyboardHelpers>(DependencyService.Get<IKeyboardHelper>());
            // Typing into the number entry raises the keyboard. Cancelling the menu must hide it
            // without a crash, and the line above checks that the registered IKeyboardHelper is
            // KeyboardHelpers.
            Assert.Contains("== keyboard", phone.Run("type entry_luck_number_p_lotto 1"));
            var screen = phone.Run("tap ยกเลิก");
            Assert.DoesNotContain("== keyboard", screen);
            Assert.DoesNotContain("== crash", screen);
        }

        [Fact]
        public void TheQrScanningServiceReturnsWhatTheCameraSees()
        {
            Launch();
            // ScanAsync starts before the camera sees anything. The scan command then feeds the
            // code through the camera, and Wait(5000) keeps the test from hanging if the task
            // never completes.
            Task<string> scan = DependencyService.Get<IQrScanningService>().ScanAsync();
            phone.Run("scan 63-07-01-123456");
            Assert.True(scan.Wait(5000));
            Assert.Equal("63-07-01-123456", scan.Result);
        }

        [Fact]
        public void APushMessageShowsANotificationThatOpensTheNews()
        {
            Launch();
            // The second message's url is the one its notification opens.
            phone.Run($"push ข่าว {{\"msg\":\"ก่อน\",\"img\":\"{ServerUrl}images/news.png\",\"url\":\"https://lottery-news.example/news/8\"}}");
            phone.Run($"push ข่าวใหม่ {{\"msg\":\"ผลออกแล้ว\",\"img\":\"{ServerUrl}images/news.png\",\"url\":\"https://lottery-news.example/news/9\"}}");
            // The list must show notification 100 with the second message's title and text, the
            // news channel and a 16x16 large icon made from the server's news image.
            Assert.Contains("== notification 100: ข่าวใหม่ | ผลออกแล้ว | channel channel_news | icon 2130903042 | large icon 16x16", phone.Run("notifications"));
            var screen = phone.Run("open 100");
            // The news WebView opens the pushed url with a token query taken from
            // FirebaseInstanceId. The trailing newline pins the end of the url, and the list that
            // follows must be empty.
            Assert.Contains("web_view_page_news WebView: https://lottery-news.example/news/9?token=" + Firebase.Iid.FirebaseInstanceId.Instance.Token + "\n", screen);
            Assert.Contains("== no notifications", phone.Run("notifications"));
        }

        [Fact]
        public void TheServiceNotifiesOnlyWithAllFourExtrasAndAnImage()
        {
            Launch();
            string image = $"image={ServerUrl}images/news.png";
            // startservice passes the intent extras as key=value pairs. With title, desc, image
            // and url all present, the service posts notification 100.
            phone.Run($"startservice title=ข่าว desc=รายละเอียด {image} url=https://lottery-news.example/news/7");
            Assert.Contains("== notification 100: ข่าว | รายละเอียด | channel channel_news", phone.Run("notifications"));
            // Cancelled directly so the next two starts can be judged by an empty list. One start
            // lacks url, and the other points at none.png instead of the news image.
            NotificationManager.Instance.Cancel(100);
            phone.Run($"startservice title=ข่าว desc=รายละเอียด {image}");
            phone.Run($"startservice title=ข่าว desc=รายละเอียด image={ServerUrl}images/none.png url=https://lottery-news.example/news/7");
            Assert.Contains("== no notifications", phone.Run("notifications"));
            // The system restarts the sticky service with no intent.
            Assert.Equal(StartCommandResult.Sticky, new MyBackgroundService().OnStartCommand(null, StartCommandFlags.Retry, 1));
        }
    }
}
