// Stand-in for Android's part in starting the app (the device's OS, not rebuilt): the app's process.
// As Android does from the manifest, it makes the app's [Application] class and runs its OnCreate,
// then starts the [Activity] marked MainLauncher, all on the main thread (Android.OS.Looper).
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using ValnoTro.Droid;

namespace ValnoTro.Host
{
    public sealed class AppProcess
    {
        private static readonly Type[] AppTypes = typeof(MainApplication).Assembly.GetTypes();

        private AppProcess(Application application)
        {
            Application = application;
        }

        public Application Application { get; }

        /// <summary>Starts the app's process and its launcher activity; returns once the activities started have run their lifecycle.</summary>
        public static AppProcess Start()
        {
            var applicationType = AppTypes.Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
            var process = OnMainThread(() =>
            {
                var application = (Application)Activator.CreateInstance(applicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                application.OnCreate();
                return new AppProcess(application);
            });
            process.Launch();
            return process;
        }

        /// <summary>What a tap on the app's icon does: starts the launcher activity.</summary>
        public void Launch()
        {
            var launcherType = AppTypes.Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            OnMainThread(() => Application.StartActivity(new Intent(Application, launcherType)));
        }

        /// <summary>Runs the work on the main thread and waits for it; its exception is rethrown here.</summary>
        public static T OnMainThread<T>(Func<T> work)
        {
            if (Looper.MainLooper.IsCurrentThread)
            {
                return work();
            }

            var done = new TaskCompletionSource<T>();
            new Handler(Looper.MainLooper).Post(() =>
            {
                try
                {
                    done.SetResult(work());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public static void OnMainThread(Action work) => OnMainThread(() =>
        {
            work();
            return true;
        });
    }
}
