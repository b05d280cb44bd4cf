// Stand-in for Mono.Android's Android.App (Android cannot run here): activities, services and
// notifications. Launch and NewIntent are the system's side, which the phone stand-in calls.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public enum LaunchMode { Multiple, SingleTop, SingleTask, SingleInstance }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    public class Application : Context
    {
        /// <summary>
        /// The application's context, which is not an activity.
        /// </summary>
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        Window window;

        public Intent Intent { get; set; }

        public View CurrentFocus { get; set; }

        public Window Window => window ?? (window = new Window(this));

        /// <summary>
        /// Starts an activity of that type with the intent, as the system does.
        /// </summary>
        public static Activity Launch(Type type, Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            activity.OnCreate(null);
            return activity;
        }

        /// <summary>
        /// Hands an intent to this running activity, as the system does for a SingleTop one.
        /// </summary>
        public void NewIntent(Intent intent)
        {
            Intent = intent;
            OnNewIntent(intent);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }
    }

    public enum StartCommandResult { NotSticky = 2, Sticky = 1 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public abstract class Service : Context
    {
        public virtual void OnCreate()
        {
        }

        public abstract IBinder OnBind(Intent intent);

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
    }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 0x08000000 }

    /// <summary>
    /// The system keeps one PendingIntent per request code and target: asked again, it hands back
    /// that one, with its first intent's extras unless UpdateCurrent puts the new ones in.
    /// </summary>
    public class PendingIntent
    {
        static readonly Dictionary<(int, Type), PendingIntent> made = new Dictionary<(int, Type), PendingIntent>();

        public Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            if (!made.TryGetValue((requestCode, intent.Component), out var pending)) made[(requestCode, intent.Component)] = pending = new PendingIntent { Intent = intent };
            else if (flags.HasFlag(PendingIntentFlags.UpdateCurrent)) pending.Intent = intent;
            return pending;
        }
    }

    public class Notification
    {
        public string ContentTitle { get; set; }
        public string ContentText { get; set; }
        public int SmallIcon { get; set; }
        public Bitmap LargeIcon { get; set; }
        public string ChannelId { get; set; }
        public bool AutoCancel { get; set; }
        public PendingIntent ContentIntent { get; set; }
    }

    public enum NotificationImportance { Default = 3, High = 4 }

    public class NotificationChannel
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
        public Color LightColor { get; set; }
        public bool ShowBadge { get; private set; }
        public bool Lights { get; private set; }
        public bool Vibration { get; private set; }

        public void SetShowBadge(bool showBadge) => ShowBadge = showBadge;

        public bool CanShowBadge() => ShowBadge;

        public void EnableLights(bool lights) => Lights = lights;

        public void EnableVibration(bool vibration) => Vibration = vibration;
    }

    /// <summary>
    /// The phone's notification shade: the shown notifications by id.
    /// </summary>
    public class NotificationManager
    {
        public static NotificationManager Instance { get; } = new NotificationManager();

        public SortedDictionary<int, Notification> Shown { get; } = new SortedDictionary<int, Notification>();

        public Dictionary<string, NotificationChannel> Channels { get; } = new Dictionary<string, NotificationChannel>();

        public void CreateNotificationChannel(NotificationChannel channel) => Channels[channel.Id] = channel;

        public void Notify(int id, Notification notification) => Shown[id] = notification;

        public void Cancel(int id) => Shown.Remove(id);
    }
}

namespace Android.Support.V4.App
{
    using Android.App;

    public static class NotificationCompat
    {
        public class Builder
        {
            readonly Notification notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }
            public Builder SetContentTitle(string title) { notification.ContentTitle = title; return this; }
            public Builder SetContentText(string text) { notification.ContentText = text; return this; }
            public Builder SetLargeIcon(Bitmap icon) { notification.LargeIcon = icon; return this; }
            public Builder SetChannelId(string channelId) { notification.ChannelId = channelId; return this; }
            public Notification Build() => notification;
        }
    }
}
