// Stand-in for the Android parts of Xamarin.Forms (Xamarin.Forms.Platform.Android, which needs
// Android): Forms.Init sets Xamarin.Forms up for a phone with no screen, and the renderer and
// effect base classes hand their element to the app's renderers. Nothing is laid out or drawn
// to pixels.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Widget;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        /// <summary>
        /// Raised with each uri the app hands the phone to open (Device.OpenUri).
        /// </summary>
        public static event Action<Uri> UriOpened;

        /// <summary>
        /// The activity that started Xamarin.Forms.
        /// </summary>
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new PlatformServices(Looper.MainLooper);
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Ticker.SetDefault(new PhoneTicker());
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            if (Log.Listeners.Count == 0) Log.Listeners.Add(new DelegateLogListener((category, message) => Console.Error.WriteLine("W/" + category + ": " + message)));
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        class PlatformServices : IPlatformServices
        {
            readonly Looper looper;

            public PlatformServices(Looper looper)
            {
                this.looper = looper;
            }

            public bool IsInvokeRequired => Thread.CurrentThread != looper.Thread;

            /// <summary>
            /// Always Light in this stub, whereas Xamarin.Forms reads the phone's night-mode
            /// setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => looper.Post(action);

            public Ticker CreateTicker() => new PhoneTicker();

            public System.Reflection.Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

            // Android's text sizes in sp.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                // Ignores targetElementType and useOldSizes, which the Android version of
                // Xamarin.Forms consults.
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Title: return 24;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Body: case NamedSize.Subtitle: return 16;
                    default: return 14;
                }
            }

            /// <summary>
            /// Every name gives Color.Default here, while Xamarin.Forms looks up Android's system
            /// colors.
            /// </summary>
            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

            public IIsolatedStorageFile GetUserStoreForApplication() => new AppStore();

            /// <summary>
            /// Raises UriOpened instead of starting an Android activity to view the uri, as
            /// Xamarin.Forms does.
            /// </summary>
            public void OpenUriAction(Uri uri) => UriOpened?.Invoke(uri);

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                void Tick()
                {
                    if (callback()) looper.Post(Tick, (long)interval.TotalMilliseconds);
                }
                looper.Post(Tick, (long)interval.TotalMilliseconds);
            }

            public void QuitApplication()
            {
            }

            /// <summary>
            /// Always a zero size here, whereas Xamarin.Forms measures the element's native view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
        }

        class PhoneDeviceInfo : DeviceInfo
        {
            /// <summary>
            /// A fixed 1080 by 1920 screen, where Xamarin.Forms reads the activity's display.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);

            public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 1920 / ScalingFactor);

            public override double ScalingFactor => 2.625;
        }

        /// <summary>
        /// Animation frames every 16 ms on the main thread while animations run.
        /// </summary>
        class PhoneTicker : Ticker
        {
            int generation;

            protected override void EnableTimer()
            {
                int current = ++generation;
                Device.StartTimer(TimeSpan.FromMilliseconds(16), () =>
                {
                    if (current != generation) return false;
                    SendSignals();
                    return true;
                });
            }

            protected override void DisableTimer() => generation++;
        }

        /// <summary>
        /// The app's private files, in a folder of the machine's temporary files.
        /// </summary>
        class AppStore : IIsolatedStorageFile
        {
            static readonly string root = Path.Combine(Path.GetTempPath(), "app2-phone-store");

            static string At(string path) => Path.Combine(root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(At(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(At(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(At(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(At(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(At(path), mode, access, share));
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// Empty here, so Device.Styles such as TitleStyle find nothing, unlike in
            /// Xamarin.Forms.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public Application Application { get; private set; }

        /// <summary>
        /// Only stores the application and sends it start, while Xamarin.Forms also builds the
        /// platform that shows its MainPage.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            Application = application;
            application.SendStart();
        }
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) => new AColor((byte)(255 * self.R), (byte)(255 * self.G), (byte)(255 * self.B), (byte)(255 * self.A));
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        void SetElement(VisualElement element);
    }

    public class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        public VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        public global::Android.Views.ViewGroup ViewGroup => this;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (TElement)element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        /// <summary>
        /// Lays out the native view; the phone stand-in lays out nothing.
        /// </summary>
        public void UpdateLayout()
        {
        }
    }

    /// <summary>
    /// A renderer with a native control, which it makes when it first gets an element.
    /// </summary>
    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        public ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            base.OnElementChanged(e);
            // Xamarin.Forms' ViewRenderer leaves Control null until a subclass calls
            // SetNativeControl, but this stub creates one itself, and the Entry, Label and Picker
            // renderers below add nothing to it.
            if (Control == null) Control = (TNativeView)Activator.CreateInstance(typeof(TNativeView), Context);
        }
    }

    public class EntryRenderer : ViewRenderer<Entry, EditText>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }
    }

    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        public LabelRenderer(Context context) : base(context)
        {
        }
    }

    public class PickerRenderer : ViewRenderer<Picker, EditText>
    {
        public PickerRenderer(Context context) : base(context)
        {
        }
    }

    public abstract class PlatformEffect : PlatformEffect<global::Android.Views.ViewGroup, AView>
    {
    }
}
