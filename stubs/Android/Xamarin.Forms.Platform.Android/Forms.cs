// Stand-in for Xamarin.Forms.Platform.Android (the Android host is not rebuilt): what Forms.Init and
// LoadApplication set up on a device, less the drawing. Alerts and action sheets are written to
// standard output and answered with their first button.
using System;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        private static readonly object Subscriber = new object();

        public static bool IsInitialized { get; private set; }

        /// <summary>Hands Xamarin.Forms the platform's services, whose main thread is the main looper's; runs once.</summary>
        public static void Init()
        {
            if (IsInitialized)
            {
                return;
            }

            IsInitialized = true;
            Device.PlatformServices = new PlatformServices(Android.OS.Looper.MainLooper);
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();

            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (page, alert) =>
            {
                var accepted = alert.Accept != null;
                Console.WriteLine($"[alert] {alert.Title}: {alert.Message} -> {(accepted ? alert.Accept : alert.Cancel)}");
                alert.SetResult(accepted);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName, (page, sheet) =>
            {
                var answer = sheet.Buttons?.FirstOrDefault() ?? sheet.Destruction ?? sheet.Cancel;
                Console.WriteLine($"[action sheet] {sheet.Title} -> {answer}");
                sheet.SetResult(answer);
            });
        }

        /// <summary>Shows the application: its pages can show alerts, and their web views load the addresses they are given.</summary>
        public static void LoadApplication(Application application) => Renderers.Watch(application);
    }
}
