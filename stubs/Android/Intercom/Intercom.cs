// Stand-in for Intercom's Android SDK (IO.Intercom.Android and .Push; a support-chat service, not
// rebuilt): the client set up once per process, and the push token handed to it, which is logged.
using System;
using Android.App;

namespace IO.Intercom.Android
{
    public class Intercom
    {
        private static Intercom _client;

        public static void Initialize(Application application, string apiKey, string appId) => _client = new Intercom();

        public static Intercom Client()
            => _client ?? throw new InvalidOperationException("Intercom.Initialize must be called before Intercom.Client().");

        /// <summary>Opens the conversation of the Intercom push the app was opened from; none reaches this device.</summary>
        public void HandlePushMessage()
        {
        }
    }
}

namespace IO.Intercom.Android.Push
{
    public class IntercomPushClient
    {
        public void SendTokenToIntercom(Application application, string token) => Console.WriteLine("[Intercom] push token registered");
    }
}
