// Stand-in for Xamarin.Firebase (Common, Analytics, Messaging): the default app, analytics events
// written to standard output, and the FCM token, made once per install and kept in the app's files.
using System;
using System.IO;
using System.Security.Cryptography;
using Android.Content;
using Android.OS;

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        private static FirebaseApp _default;

        private FirebaseApp(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        internal Context ApplicationContext { get; }

        internal static FirebaseApp Default
            => _default ?? throw new InvalidOperationException("Default FirebaseApp is not initialized in this process.");

        /// <summary>
        /// Each call makes a new default app over the last one, whereas Firebase on Android hands
        /// back the default app it already made.
        /// </summary>
        public static FirebaseApp InitializeApp(Context context) => _default = new FirebaseApp(context.ApplicationContext);
    }
}

namespace Firebase.Analytics
{
    public class FirebaseAnalytics : Java.Lang.Object
    {
        private static readonly FirebaseAnalytics Instance = new FirebaseAnalytics();
        private bool _collectionEnabled = true;

        public static FirebaseAnalytics GetInstance(Context context) => Instance;

        public void SetAnalyticsCollectionEnabled(bool enabled) => _collectionEnabled = enabled;

        /// <summary>
        /// The parameters bundle is ignored and only the name is written, whereas the real library
        /// records the event with its parameters.
        /// </summary>
        public void LogEvent(string name, Bundle parameters)
        {
            if (_collectionEnabled)
            {
                Console.WriteLine($"[Firebase Analytics] {name}");
            }
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessaging : Java.Lang.Object
    {
        private static readonly object TokenLock = new object();

        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        /// <summary>This install's token: made on first request, then read back from the app's files.</summary>
        public Android.Gms.Tasks.Task GetToken() => new Android.Gms.Tasks.Task(System.Threading.Tasks.Task.Run(() =>
        {
            var path = Path.Combine(FirebaseApp.Default.ApplicationContext.FilesDir.AbsolutePath, "fcm_token");
            lock (TokenLock)
            {
                if (!File.Exists(path))
                {
                    File.WriteAllText(path, $"{Guid.NewGuid():N}:{Convert.ToHexString(RandomNumberGenerator.GetBytes(64))}");
                }

                return (Java.Lang.Object)new Java.Lang.String(File.ReadAllText(path));
            }
        }));
    }
}
