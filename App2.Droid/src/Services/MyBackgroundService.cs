/*
 * Runs as an Android background service that turns push messages into system notifications. On
 * creation it subscribes to App Center push events. Each received message goes through
 * CreateNotification, and so does each start intent that carries title, desc, image and url
 * extras. CreateNotification downloads the image, builds a notification that opens MainActivity
 * with the url, makes sure the channel exists and posts the notification. Every notification uses
 * the same id, so a new one replaces the previous one.
 */
using System;
using System.Net;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Microsoft.AppCenter.Push;
using Newtonsoft.Json.Linq;

namespace App2.Droid.Services
{
    //background service
    [Service]
    public class MyBackgroundService : Service
    {
        internal static readonly int NOTIFICATION_ID = 100;
        /// <summary>
        /// The builder's SetChannelId and the channel created on Android O and later must use this
        /// same id, or the notification refers to a channel that was never registered.
        /// </summary>
        internal static readonly string NOTIFICATION_CHANNEL_ID = "channel_news";
        internal static readonly string NOTIFICATION_CHANNEL_NAME = "topic_news";

        private Handler handler;
        private Action runnable;

        public override void OnCreate()
        {
            base.OnCreate();
            // The push handler is attached once per service instance, in OnCreate rather than in
            // each start command, so repeated starts do not add duplicate subscriptions.
            Init();
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // A sticky service that the system restarts gets no intent.
            if (intent != null) CheckPushNotification(intent);
            Log.Debug("service", "Service is started");
            return base.OnStartCommand(intent, flags, startId);
        }

        public override bool StopService(Intent name)
        {
            Log.Debug("service", "Service is stoped");
            return base.StopService(name);
        }

        private void Init()
        {
            Push.PushNotificationReceived += Push_PushNotificationReceived;
        }

        //show a notification from the extras the service was started with
        private void CheckPushNotification(Intent intent)
        {
            // A missing extra becomes an empty string, so an absent value is treated the same as
            // an empty one.
            string title = intent.GetStringExtra("title") ?? string.Empty;
            string desc = intent.GetStringExtra("desc") ?? string.Empty;
            string image = intent.GetStringExtra("image") ?? string.Empty;
            string url = intent.GetStringExtra("url") ?? string.Empty;

            // All four extras must be non-empty; for example, an intent with title, desc and url
            // but no image shows nothing.
            if (title != string.Empty && desc != string.Empty && image != string.Empty && url != string.Empty)
            {
                CreateNotification(title, desc, image, url);
            }
        }

        //for push notification update
        private void Push_PushNotificationReceived(object sender, PushNotificationReceivedEventArgs ev)
        {
            Log.Debug("notify", "----------------lumo------------------");
            string msg = "", img = "", url = "", token = "";
            try
            {
                // The message body is read as a JSON object with msg, img and url fields. A
                // missing field yields null. A parse failure is logged and leaves the empty
                // defaults in place.
                JObject obj = JObject.Parse(ev.Message);
                msg = (string)obj["msg"];
                img = (string)obj["img"];
                url = (string)obj["url"];
                token = Firebase.Iid.FirebaseInstanceId.Instance.Token;
            }
            catch (Exception ex)
            {
                Log.Error("Push_PushNotificationReceived", ex.ToString());
            }

            // Unlike the start-intent path, no field is checked here, and ev.Title becomes the
            // title. An empty or unusable image url gives a null bitmap, so nothing is posted.
            CreateNotification(ev.Title, msg, img, url);
        }

        private void CreateNotification(string title, string desc, string image, string url)
        {
            try {
                // A notification is posted only when the image both downloads and decodes;
                // otherwise the method does nothing.
                Bitmap imagebitmap = GetImageBitmapFromUrl(image);
                if (imagebitmap != null)
                {
                    var intent = new Intent(ApplicationContext, typeof(MainActivity));
                    // MainActivity receives the url with the current Firebase instance token
                    // appended as a token query parameter.
                    intent.PutExtra("url", url + "?token=" + Firebase.Iid.FirebaseInstanceId.Instance.Token);
                    intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                    var builder = new NotificationCompat.Builder(this);
                    // Request code 0 with UpdateCurrent means every notification shares one
                    // pending intent, whose url extra is overwritten by the latest one.
                    var notification = builder.SetContentIntent(PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.UpdateCurrent))
                        .SetSmallIcon(2130903042)
                        .SetAutoCancel(true)
                        .SetContentTitle(title)
                        .SetContentText(desc)
                        .SetLargeIcon(imagebitmap)
                        .SetChannelId(NOTIFICATION_CHANNEL_ID)
                        .Build();
                    var notificationManager = GetSystemService(Context.NotificationService) as NotificationManager;
                    // The channel is created before every Notify call; creating a channel again
                    // with the same id does not add a second channel.
                    CreateNotificationChanel(notificationManager);
                    notificationManager.Notify(NOTIFICATION_ID, notification);
                }
            } catch(Exception ex)
            {
                Log.Error("CreateNotification", ex.ToString());
            }         
        }

        //set notification chanel (just android O)
        private void CreateNotificationChanel(NotificationManager notificationManager)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var notificationChannel = new NotificationChannel(NOTIFICATION_CHANNEL_ID, NOTIFICATION_CHANNEL_NAME, NotificationImportance.High);
                notificationChannel.Description = "channel description";
                notificationChannel.SetShowBadge(true);
                notificationChannel.CanShowBadge();
                notificationChannel.EnableLights(true);
                notificationChannel.LightColor = Color.Red;
                notificationChannel.EnableVibration(true);
                notificationManager.CreateNotificationChannel(notificationChannel);
            }
        }

        private Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;
            try { 
                using (var webClient = new WebClient())
                {
                    var imageBytes = webClient.DownloadData(url);
                    // An empty download is not decoded and leaves null; DecodeByteArray also
                    // returns null for bytes that are not an image.
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
            } catch(Exception ex)
            {
                Log.Error("GetImageBitmapFromUrl", ex.ToString());
            }
            return imageBitmap;
        }
    }
}
