// Stand-in for the Android build of Xamarin.Essentials, the parts the head calls: the platform
// set-up and current activity, and the e-mail composer, which writes the message (to, subject, body)
// to standard output.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        public static void Init(Activity activity, Bundle bundle) => CurrentActivity = activity;

        /// <summary>Completes Essentials' own permission requests; the app makes none, so none waits.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; } = new List<string>();
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            if (Platform.CurrentActivity == null)
            {
                throw new InvalidOperationException("Platform.Init must be called before Email.ComposeAsync.");
            }

            Console.WriteLine($"[Email] To: {string.Join(", ", message.To)}{Environment.NewLine}Subject: {message.Subject}{Environment.NewLine}{message.Body}");
            return Task.CompletedTask;
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }
}
