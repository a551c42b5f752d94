/*
 * Hosts the MvvmCross Forms app in a portrait, single-top activity and sets up the platform
 * services at launch. OnCreate swaps in custom tab and toolbar layouts before the base call. It
 * then initializes the image, toast and Essentials plugins, the app, rate and analytics services,
 * and a feedback handler that emails the user's response. When Google Play services is present it
 * also starts Firebase analytics, creates a notification channel and registers the push token. The
 * lifecycle overrides log analytics events, keep the static AndroidApplication current, and pass
 * permission, activity-result and new-intent callbacks to Essentials, Facebook login and the URL
 * resolver.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.OS;
using Android.Runtime;

using Firebase;
using Firebase.Analytics;
using Firebase.Messaging;

using FFImageLoading.Forms.Platform;
using ImageCircle.Forms.Plugin.Droid;
using IO.Intercom.Android.Push;
using MvvmCross;
using MvvmCross.Forms.Platforms.Android.Views;
using Plugin.Toasts;

using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.Statics;
using ValnoTro.Core.Standard.Utils;
using ValnoTro.Droid.Services;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

using AuditApp.Android;
using AuditApp.Common;
using Android.Gms.Extensions;
using Android.Gms.Common.Apis;

using PlatformLaunchMode = Android.Content.PM.LaunchMode;
using System.Runtime.CompilerServices;
using Serilog;
using Xamarin.Facebook;

namespace ValnoTro.Droid
{
    [Activity(
        Label = "GallaRen",
        Icon = "@mipmap/icon",
        Theme = "@style/AppTheme",
        MainLauncher = false,
        ScreenOrientation = ScreenOrientation.Portrait,
        LaunchMode = PlatformLaunchMode.SingleTop
        )]

    public class MainActivity : MvxFormsAppCompatActivity
    {
        /// <summary>
        /// Last push token sent to SNS and Intercom; the task in OnCreate compares against it, so
        /// registration is repeated only when the token differs from the one already held in this
        /// process.
        /// </summary>
        public static string Token;
        /// <summary>
        /// Channel id passed to the NotificationChannel created in CreateNotificationChannel.
        /// </summary>
        public const string NotificationChannel = "gallaren_channel";

        /// <summary>
        /// Created at the end of OnCreate and used by OnActivityResult, so an activity result
        /// arriving before OnCreate finishes would find it null.
        /// </summary>
        private ICallbackManager _facebookCallbackManager;
        /// <summary>
        /// Keeps the feedback delegate so OnDestroy can remove this same instance; a newly written
        /// lambda would not match and could not be unsubscribed.
        /// </summary>
        private EventHandler<UserRespondedEventArgs> _userResponded;
        /// <summary>
        /// Assigned again in OnStart and OnResume, so it follows whichever MainActivity instance
        /// last became visible.
        /// </summary>
        public static global::Android.App.Application AndroidApplication;

        protected override void OnCreate(Bundle bundle)
        {
            /* This is a workaround for the problem with TabbedPage's swiping feature
             * The method would crash at runtime with a java.lang.NoClassDefFoundError saying google/android/material/tabs/TabLayout not found
             * 
             * So we set the TabLayout to the custom Tablayout so it doesnt crash anymore
             */
            TabLayoutResource = Resource.Layout.CustomTabLayout;
            // Like the tab layout above, this is set before base.OnCreate runs.
            ToolbarResource = Resource.Layout.CustomToolbar;
            SettingsStorage.ResetForBuild();
            base.OnCreate(bundle);
            AndroidApplication = this.Application;

            // Essentials needs the activity here before Email.ComposeAsync in the feedback handler
            // or Platform.CurrentActivity in the token task can be used.
            Xamarin.Essentials.Platform.Init(this, bundle);
            CachedImageRenderer.Init(true);
            AndroidBug5497WorkaroundForXamarinAndroid.assistActivity(this);
            DependencyService.Register<ToastNotification>();
            ToastNotification.Init(this);
            ImageCircleRenderer.Init();

            // The resolved service is cast to the Android implementation so it can be given this
            // activity.
            var appService = Mvx.IoCProvider.Resolve<IAppService>() as AndroidAppService;
            appService.Init(this);

            InterceptAuditBase intercept = AndroidInterceptAudit.Instance;
            // Subscribes and stores the delegate in one expression, which OnDestroy relies on to
            // detach it.
            intercept.UserResponded += _userResponded = (sender, e) =>
            {
                var buildInfo = Mvx.IoCProvider.Resolve<IBuildInfoService>();
                var accountDataSource = Mvx.IoCProvider.Resolve<IAccountDataSource>();
                // These defaults go into the email if the user lookup fails, e.g. "Feedback from
                // Unknown User (-1)".
                string userEmail = "Unknown User";
                int userId = -1;
                try
                {
                    // Blocks on the async lookup, and any exception it raises leaves the defaults
                    // above unchanged.
                    var u = accountDataSource.GetCurrentUserAsync(false).Result;
                    userEmail = u.Name;
                    userId = u.Id;
                }
                catch (Exception ex)
                {
                }

                try
                {
                    // The body puts the user's response first, then the sender's name and id, then
                    // the app version and device name, with blank lines between them.
                    EmailMessage message = new EmailMessage
                    {
                        Subject = "GallaRen App Feedback",
                        Body = $"{e.UserResponse} {Environment.NewLine}{Environment.NewLine}Feedback from {userEmail} ({userId}) {Environment.NewLine}{Environment.NewLine}Sent from Version {buildInfo.GetVersionNumber()} running on {buildInfo.DeviceName()}",
                        To = new List<string>() { "feedback@mobile-app.example" },
                    };
                    // Waits for the compose call; a device with no email support throws
                    // FeatureNotSupportedException, which is caught below.
                    Xamarin.Essentials.Email.ComposeAsync(message).Wait();
                }
                catch (FeatureNotSupportedException fbsEx)
                {
                    // Email is not supported on this device
                }
                catch (Exception ex)
                {
                    // Some other exception occurred
                }
            };
            // Runs only after the handler is attached, so any response raised from here on reaches
            // it.
            intercept.Run(this);

            var rateService = Mvx.IoCProvider.Resolve<IRateService>() as AndroidRateService;
            rateService.Init(this);

            // Only configures App Center; Analytics and Crashes are started in OnStart.
            AppCenter.Configure("APPCENTER_APP_SECRET");
            try
            {
                // Failures here are swallowed so the rest of start-up still runs.
                var gaService = Mvx.IoCProvider.Resolve<IGoogleAnalyticsService>() as AndroidGoogleAnalyticsService;
                gaService.Init(this);
            }
            catch (Exception e)
            {
            }

            // All Firebase and push setup is skipped on devices without Google Play services.
            if (IsPlayServicesAvailable())
            {
                FirebaseAnalytics firebaseAnalytics = FirebaseAnalytics.GetInstance(this);
                firebaseAnalytics.SetAnalyticsCollectionEnabled(true);
                firebaseAnalytics.LogEvent("Application boot", new Bundle());

                // The channel exists before any push token is registered.
                CreateNotificationChannel();
                FirebaseApp.InitializeApp(this);
                // Fetching and registering the token runs off the activity's thread, so OnCreate
                // returns without waiting for it.
                Task.Run(async () =>
                {
                    // When the token equals the stored one, neither SNS nor Intercom is contacted.
                    string tokenString = (await FirebaseMessaging.Instance.GetToken()).ToString();
                    if (tokenString != Token)
                    {
                        Token = tokenString;
                        try
                        {
                            // Each registration has its own try block, so an SNS failure does not
                            // stop the Intercom registration.
                            await SnsUtils.RegisterDevice(SnsUtils.Platform.FCM, tokenString);
                        }
                        catch (Exception) { }

                        try
                        {
                            var client = new IntercomPushClient();
                            // Uses the Application of the activity that Essentials currently
                            // tracks, not a captured reference.
                            client.SendTokenToIntercom(Xamarin.Essentials.Platform.CurrentActivity.Application, tokenString);
                        }
                        catch (Exception) { }
                    }
                });
            }

            // Also called in OnResume, so push messages are handled both on creation and on return
            // to the foreground.
            IO.Intercom.Android.Intercom.Client().HandlePushMessage();

            // Initialize CallbackManager.
            _facebookCallbackManager = CallbackManagerFactory.Create();
        }

        /// <summary>
        /// Returns true only for ConnectionResult.Success; any other status code, such as missing
        /// or outdated services, gives false.
        /// </summary>
        public bool IsPlayServicesAvailable()
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
                return false;
            }
            return true;
        }

        void CreateNotificationChannel()
        {
            // Notification channels exist only from API 26 (Android O); on older versions nothing
            // is created.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }

            // Registered under the NotificationChannel constant, with user-visible name "GallaRen"
            // and default importance.
            NotificationChannel channel = new NotificationChannel(NotificationChannel, "GallaRen", NotificationImportance.Default)
            {
                Description = "GallaRen Notifications"
            };

            channel.EnableLights(true);
            channel.EnableVibration(true);
            channel.LockscreenVisibility = NotificationVisibility.Public;
            channel.SetShowBadge(true);

            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }

        /// <summary>
        /// App Center is started on every OnStart, after OnCreate has configured it.
        /// </summary>
        protected override void OnStart()
        {
            AppCenter.Start(typeof(Analytics), typeof(Crashes));
            Analytics.TrackEvent("App started");

            AndroidApplication = this.Application;
            base.OnStart();
        }

        protected override void OnPause()
        {
            Analytics.TrackEvent("App to background");
            base.OnPause();
        }

        protected override void OnResume()
        {
            Analytics.TrackEvent("App to foreground");
            // Asks subscribers of "RefreshUserData" to reload whenever the activity returns to the
            // foreground.
            MessagingCenter.Send(new BroadcastMessage(), "RefreshUserData");
            AndroidApplication = this.Application;
            base.OnResume();
            IO.Intercom.Android.Intercom.Client().HandlePushMessage();
        }

        protected override void OnDestroy()
        {
            Analytics.TrackEvent("App destroyed");
            // Detaches the delegate from AndroidInterceptAudit.Instance so it no longer holds this
            // destroyed activity.
            AndroidInterceptAudit.Instance.UserResponded -= _userResponded;
            base.OnDestroy();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            // Essentials gets the result before the base class, so permission requests it made can
            // complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // Facebook login receives every activity result, whatever its request code.
            base.OnActivityResult(requestCode, resultCode, data);

            // Forwards Activity result to Facebook LoginManager.
            _facebookCallbackManager.OnActivityResult(requestCode, (int)resultCode, data);
        }

        /// <summary>
        /// Because of single-top launch mode, a tap on a notification while this activity is on top
        /// arrives here instead of creating a new instance.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            try
            {
                // This handles the deeplinks from Push Notifications
                if (intent.GetStringExtra("push_type") == "internal")
                {
                    // Only intents with push_type "internal" and a non-empty url are routed; any
                    // exception here is swallowed.
                    string url = intent.GetStringExtra("url");
                    if (!string.IsNullOrEmpty(url))
                    {
                        var urlResolverService = Mvx.IoCProvider.Resolve<IUrlResolverService>();
                        urlResolverService.HandleUrl(url);
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        public override void OnBackPressed()
        {
            // Setup.HandleBackButton returns true when it consumed the press; only otherwise does
            // the default back behaviour run.
            if (!Setup.HandleBackButton())
            {
                base.OnBackPressed();
            }
        }
    }
}
