// Stand-in for Mono.Android's Android.Views, Android.Views.InputMethods and Android.Widget
// (Android cannot run here): views keep their background, padding and text settings; nothing is
// laid out, so their size stays 0.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Views
{
    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public int Width { get; protected set; }
        public int Height { get; protected set; }
        public Drawable Background { get; private set; }
        public int BackgroundResource { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public IBinder WindowToken { get; internal set; }
        public bool HasFocus { get; private set; }

        public void SetBackground(Drawable background) => Background = background;

        public void SetBackgroundResource(int resid) => BackgroundResource = resid;

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void ClearFocus() => HasFocus = false;

        /// <summary>
        /// Draws the view: a ViewGroup draws its children through DispatchDraw.
        /// </summary>
        public virtual void Draw(Canvas canvas)
        {
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context)
        {
        }

        public override void Draw(Canvas canvas) => DispatchDraw(canvas);

        protected virtual void DispatchDraw(Canvas canvas)
        {
        }
    }

    public class Window
    {
        public Window(Context context)
        {
            DecorView = new ViewGroup(context) { WindowToken = new Binder() };
        }

        public View DecorView { get; }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1 }

    /// <summary>
    /// The phone's keyboard service: the phone stand-in shows the keyboard when an entry takes
    /// focus, and it stays until HideSoftInputFromWindow is given a window's token.
    /// </summary>
    public class InputMethodManager
    {
        public static InputMethodManager Instance { get; } = new InputMethodManager();

        public bool KeyboardShown { get; set; }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            if (windowToken == null || !KeyboardShown) return false;
            KeyboardShown = false;
            return true;
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public float LetterSpacing { get; set; }
        public bool IncludeFontPadding { get; private set; } = true;

        public void SetIncludeFontPadding(bool includePad) => IncludeFontPadding = includePad;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }
}
