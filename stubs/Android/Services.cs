// Stand-ins for Xamarin.Firebase.Iid and Microsoft.AppCenter.Push, which NuGet does not serve here
// and which need Google's and Microsoft's push services: an instance token for this install, and
// the push event, which the phone stand-in raises when a push message arrives (Deliver).
using System;
using System.Collections.Generic;

namespace Firebase.Iid
{
    public class FirebaseInstanceId
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        public string Token { get; } = Guid.NewGuid().ToString("N");
    }
}

namespace Microsoft.AppCenter.Push
{
    public class PushNotificationReceivedEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public IDictionary<string, string> CustomData { get; set; } = new Dictionary<string, string>();
    }

    public static class Push
    {
        public static event EventHandler<PushNotificationReceivedEventArgs> PushNotificationReceived;

        /// <summary>
        /// A push message reaches the app.
        /// </summary>
        public static void Deliver(PushNotificationReceivedEventArgs message) => PushNotificationReceived?.Invoke(null, message);
    }
}
