// Stand-in for the Android phone: it launches the app's launcher activity, runs its main thread,
// takes the phone's commands (Run) and prints the screen after each, once the app is idle. It
// plays the platform's part for Xamarin.Forms: Appearing/Disappearing, IsPlatformEnabled, the
// registered renderers, focus and the keyboard, scrolling, alerts, popups, the share sheet and
// notifications.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views.InputMethods;
using Microsoft.AppCenter.Push;
using Plugin.Share;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using ZXing.Net.Mobile.Forms;
using Application = Xamarin.Forms.Application;

namespace PhoneStandIn
{
    public class Phone
    {
        static Phone current;

        readonly Looper looper = Looper.PrepareMainLooper();
        readonly List<string> events = new List<string>();
        readonly HashSet<Element> enabled = new HashSet<Element>();
        Type launcher;
        Activity activity;
        Page shown;
        readonly List<AlertArguments> alerts = new List<AlertArguments>();

        static Phone()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName, (page, args) => current.alerts.Add(args));
            Forms.UriOpened += uri => current.events.Add("== opened " + uri);
        }

        public Phone()
        {
            current = this;
            ShareImplementation.Sheet = null;
            while (PopupNavigation.Instance.PopupStack.Count > 0) PopupNavigation.Instance.PopAsync();
            NotificationManager.Instance.Shown.Clear();
            InputMethodManager.Instance.KeyboardShown = false;
            looper.Crashed += e =>
            {
                Console.Error.WriteLine("E/AndroidRuntime: " + e);
                events.Add("== crash " + e.GetType().Name + ": " + e.Message);
            };
        }

        /// <summary>
        /// The native views the platform made for the shown elements, by element.
        /// </summary>
        public Dictionary<Element, IVisualElementRenderer> Renderers { get; } = new Dictionary<Element, IVisualElementRenderer>();

        /// <summary>
        /// Starts the launcher activity, with url as its intent's url extra.
        /// </summary>
        public string Launch(string url = null)
        {
            launcher = launcher ?? FindLauncher();
            var intent = new Intent(Android.App.Application.Context, launcher);
            if (url != null) intent.PutExtra("url", url);
            return Do(() => Start(intent));
        }

        /// <summary>
        /// Runs one command on the app and returns the screen once the app is idle.
        /// </summary>
        public string Run(string line)
        {
            var words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1] : "";
            Action command;
            switch (words[0])
            {
                case "tap": command = Tap(arg); break;
                case "type": command = Type(arg.Split(' ', 2)); break;
                case "enter": command = Enter(Find<Entry>(arg)); break;
                case "scroll": command = Scroll(Find<ScrollView>(arg)); break;
                case "back": command = Back; break;
                case "scan": command = Scan(arg); break;
                case "push": command = PushMessage(arg); break;
                case "startservice": command = StartService(arg); break;
                case "notifications": return Screen() + Notifications();
                case "open": command = Open(int.Parse(arg)); break;
                default: throw new ArgumentException("unknown command: " + words[0]);
            }
            return Do(command);
        }

        /// <summary>
        /// The screen after letting the app run until it is idle.
        /// </summary>
        public string Screen() => Do(() => { });

        string Do(Action command)
        {
            looper.Post(command);
            do looper.RunUntilIdle(() => alerts.Count > 0);
            while (ShowCurrentPage());
            return Print();
        }

        Type FindLauncher()
        {
            var android = typeof(Activity).Assembly.GetName().Name;
            foreach (var dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try
                {
                    var assembly = Assembly.LoadFrom(dll);
                    if (!assembly.GetReferencedAssemblies().Any(a => a.Name == android)) continue;
                    var type = assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                    if (type != null) return type;
                }
                catch (BadImageFormatException)
                {
                }
            }
            throw new InvalidOperationException("No launcher activity is installed.");
        }

        void Start(Intent intent)
        {
            shown = null;
            activity = Activity.Launch(launcher, intent);
        }

        static Page Leaf(Page page)
        {
            while (page is IPageContainer<Page> container && container.CurrentPage != null) page = container.CurrentPage;
            return page;
        }

        Page CurrentPage() => activity == null ? null : PopupNavigation.Instance.PopupStack.LastOrDefault() ?? Leaf(Application.Current?.MainPage);

        /// <summary>
        /// When another page has become current: Disappearing for the old one, the platform's
        /// setup of the new one's elements, then Appearing. New elements of the top page or popup
        /// are set up too; a popup leaves the page under it shown. Returns whether the page changed.
        /// </summary>
        bool ShowCurrentPage()
        {
            var top = CurrentPage();
            if (top != null) Enable(top);
            var page = activity == null ? null : Leaf(Application.Current?.MainPage);
            if (page == shown) return false;
            var old = shown;
            shown = page;
            looper.Post(() =>
            {
                old?.SendDisappearing();
                page?.SendAppearing();
            });
            return true;
        }

        void Enable(Page page)
        {
            foreach (var element in new[] { page }.Concat(((IElementController)page).Descendants()).OfType<VisualElement>())
            {
                if (!enabled.Add(element)) continue;
                element.IsPlatformEnabled = true;
                element.FocusChangeRequested += (sender, e) =>
                {
                    ((IElementController)sender).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, e.Focus);
                    // An entry that takes focus brings up the keyboard; the decor view stands for
                    // the focused view of the activity's window.
                    if (e.Focus && sender is Entry)
                    {
                        activity.CurrentFocus = activity.Window.DecorView;
                        InputMethodManager.Instance.KeyboardShown = true;
                    }
                    e.Result = true;
                };
                if (element is ScrollView scroll)
                    ((IScrollViewController)scroll).ScrollToRequested += (sender, e) =>
                    {
                        ((IScrollViewController)scroll).SetScrolledPosition(e.ScrollX, e.ScrollY);
                        ((IScrollViewController)scroll).SendScrollFinished();
                    };
                var rendererType = Registrar.Registered.GetHandlerType(element.GetType());
                if (rendererType == null) continue;
                var renderer = (IVisualElementRenderer)Activator.CreateInstance(rendererType, activity);
                renderer.SetElement(element);
                Renderers[element] = renderer;
            }
        }

        static bool IsShown(Element element) => !(element is VisualElement view) || (view.IsVisible && view.HeightRequest != 0);

        static IEnumerable<Element> Shown(Element element)
        {
            if (!IsShown(element)) yield break;
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var descendant in Shown(child))
                    yield return descendant;
        }

        static Dictionary<Element, string> Names(Page page)
        {
            var names = new Dictionary<Element, string>();
            foreach (var field in page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                if (field.GetValue(page) is Element element && !names.ContainsKey(element)) names[element] = field.Name;
            return names;
        }

        static string Shows(Element element)
        {
            string text;
            switch (element)
            {
                case Label label: text = label.Text ?? label.FormattedText?.ToString(); break;
                case Button button: text = button.Text; break;
                case Entry entry: text = string.IsNullOrEmpty(entry.Text) ? "[" + entry.Placeholder + "]" : entry.Text; break;
                case Image image: text = Source(image.Source); break;
                case ImageButton button: text = Source(button.Source); break;
                case WebView web: text = (web.Source as UrlWebViewSource)?.Url; break;
                default: return null;
            }
            return string.IsNullOrWhiteSpace(text) ? null : text.Replace("\n", " / ");
        }

        static string Source(ImageSource source) => (source as FileImageSource)?.File ?? (source as UriImageSource)?.Uri?.ToString();

        string Print()
        {
            var screen = new StringBuilder();
            if (activity == null) screen.AppendLine("== home screen (the app is closed)");
            var pages = activity == null ? new List<Page>() : new[] { Leaf(Application.Current.MainPage) }.Concat(PopupNavigation.Instance.PopupStack).ToList();
            foreach (var page in pages)
            {
                screen.AppendLine("== " + (page is Rg.Plugins.Popup.Pages.PopupPage ? "popup " : "page ") + page.GetType().Name);
                var names = Names(page);
                foreach (var element in Shown(page))
                {
                    string text = Shows(element);
                    if (text != null) screen.AppendLine((names.TryGetValue(element, out var name) ? name + " " : "") + element.GetType().Name + ": " + text);
                }
            }
            foreach (var alert in alerts) screen.AppendLine($"== alert {alert.Title}: {alert.Message} [{alert.Cancel}]");
            var sheet = ShareImplementation.Sheet;
            if (sheet != null) screen.AppendLine($"== share {sheet.Title}: {sheet.Text.Replace("\n", " / ")} {sheet.Url}");
            if (InputMethodManager.Instance.KeyboardShown) screen.AppendLine("== keyboard");
            foreach (var line in events) screen.AppendLine(line);
            events.Clear();
            return screen.ToString();
        }

        /// <summary>
        /// The shown element with that x:Name, else the first one that shows that text.
        /// </summary>
        T Find<T>(string what) where T : Element
        {
            var page = CurrentPage() ?? throw new InvalidOperationException("The app is closed.");
            var shownElements = Shown(page).ToList();
            var names = Names(page);
            var element = shownElements.FirstOrDefault(e => names.TryGetValue(e, out var name) && name == what)
                ?? shownElements.FirstOrDefault(e => Shows(e) == what);
            return element as T ?? throw new ArgumentException($"No shown {typeof(T).Name} '{what}'.");
        }

        /// <summary>
        /// Taps the top alert's button (alerts stack, the newest on top), else the nearest button
        /// or tap gesture at or above the element.
        /// </summary>
        Action Tap(string what)
        {
            var answered = alerts.LastOrDefault();
            if (answered != null)
            {
                if (what != answered.Accept && what != answered.Cancel) throw new ArgumentException("An alert is open: tap one of its buttons.");
                alerts.Remove(answered);
                return () => answered.SetResult(what == answered.Accept);
            }
            for (Element element = Find<Element>(what); element != null; element = element.Parent)
            {
                if (element is IButtonController button) return button.SendClicked;
                var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null) return () => tap.SendTapped((View)element);
            }
            throw new ArgumentException($"Nothing to tap at '{what}'.");
        }

        // "X TEXT": entry X and the text typed into it.
        Action Type(string[] args)
        {
            var entry = Find<Entry>(args[0]);
            string text = args.Length > 1 ? args[1] : "";
            return () =>
            {
                entry.Focus();
                entry.Text = text;
            };
        }

        // The keyboard's enter key: the entry loses focus, then completes.
        static Action Enter(Entry entry) => () =>
        {
            entry.Unfocus();
            ((IEntryController)entry).SendCompleted();
        };

        static Action Scroll(ScrollView scroll) => () => ((IScrollViewController)scroll).SetScrolledPosition(scroll.ScrollX, scroll.ScrollY + 400);

        /// <summary>
        /// The back key: closes the share sheet or the top popup, else goes to the app, which
        /// leaves to the phone's home screen when it does not handle it.
        /// </summary>
        void Back()
        {
            if (ShareImplementation.Sheet != null) ShareImplementation.Sheet = null;
            else if (PopupNavigation.Instance.PopupStack.Count > 0) PopupNavigation.Instance.PopAsync();
            else if (activity != null && !Application.Current.MainPage.SendBackButtonPressed())
            {
                shown?.SendDisappearing();
                shown = null;
                activity = null;
            }
        }

        // The camera sees a QR code: the scanner view on screen reads it, and so does an open full-screen scanner.
        Action Scan(string text)
        {
            var result = new ZXing.Result(text, null, null, ZXing.BarcodeFormat.QR_CODE);
            var views = Shown(CurrentPage()).OfType<ZXingScannerView>().Where(v => v.IsScanning).ToList();
            return () =>
            {
                foreach (var view in views) view.RaiseScanResult(result);
                ZXing.Mobile.CameraFeed.Show(result);
            };
        }

        // "TITLE JSON": the title runs up to the message's opening brace.
        static Action PushMessage(string arg)
        {
            int brace = arg.IndexOf('{');
            if (brace < 0) throw new ArgumentException("push TITLE JSON");
            var message = new PushNotificationReceivedEventArgs { Title = arg.Substring(0, brace).Trim(), Message = arg.Substring(brace) };
            return () => Push.Deliver(message);
        }

        // "key=value ..." extras; a value runs up to the next " key=".
        Action StartService(string arg)
        {
            var service = launcher.Assembly.GetTypes().First(t => t.GetCustomAttribute<ServiceAttribute>() != null);
            var intent = new Intent(Android.App.Application.Context, service);
            foreach (Match extra in Regex.Matches(arg, @"(\w+)=(.*?)(?=\s+\w+=|$)"))
                intent.PutExtra(extra.Groups[1].Value, extra.Groups[2].Value);
            return () => Android.App.Application.Context.StartService(intent);
        }

        static string Notifications()
        {
            var list = new StringBuilder();
            foreach (var shown in NotificationManager.Instance.Shown)
            {
                var n = shown.Value;
                list.AppendLine($"== notification {shown.Key}: {n.ContentTitle} | {n.ContentText} | channel {n.ChannelId} | icon {n.SmallIcon} | large icon {n.LargeIcon?.Width}x{n.LargeIcon?.Height}");
            }
            return list.Length == 0 ? "== no notifications\n" : list.ToString();
        }

        /// <summary>
        /// Taps notification id: it closes when AutoCancel, and its intent goes to the running
        /// activity, else starts it.
        /// </summary>
        Action Open(int id)
        {
            if (!NotificationManager.Instance.Shown.TryGetValue(id, out var notification)) throw new ArgumentException($"No notification {id}.");
            return () =>
            {
                if (notification.AutoCancel) NotificationManager.Instance.Cancel(id);
                if (activity == null) Start(notification.ContentIntent.Intent);
                else activity.NewIntent(notification.ContentIntent.Intent);
            };
        }
    }
}
