// Stand-in for Mono.Android's Android.Content (Android cannot run here): contexts, intents and the
// system services the app asks for.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;
using Android.Views.InputMethods;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { ClearTop = 0x04000000, SingleTop = 0x20000000 }

    public class Intent
    {
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Intent()
        {
        }

        public Intent(Context context, Type type)
        {
            Component = type;
        }

        /// <summary>
        /// The activity or service the intent is for.
        /// </summary>
        public Type Component { get; }

        public ActivityFlags Flags { get; private set; }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var value) ? value : null;

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }
    }

    public class Context
    {
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";

        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static int startId;

        public Resources Resources { get; } = new Resources();

        public Context ApplicationContext => Application.Context;

        public object GetSystemService(string name)
        {
            if (name == NotificationService) return NotificationManager.Instance;
            if (name == InputMethodService) return InputMethodManager.Instance;
            return null;
        }

        /// <summary>
        /// Creates the intent's service once (OnCreate), then hands it each start (OnStartCommand).
        /// </summary>
        public ComponentName StartService(Intent service)
        {
            if (!services.TryGetValue(service.Component, out var running))
            {
                running = (Service)Activator.CreateInstance(service.Component);
                services[service.Component] = running;
                running.OnCreate();
            }
            running.OnStartCommand(service, 0, ++startId);
            return new ComponentName();
        }

        public virtual bool StopService(Intent name) => services.Remove(name.Component);
    }

    public class ComponentName
    {
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}
