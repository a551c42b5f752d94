// Stand-in for Android.App.Application of Mono.Android: the app's process. Besides running the app's
// OnCreate, it does the OS's part for its activities: StartActivity creates the activity and runs its
// lifecycle, a singleTop activity already on top gets the intent through OnNewIntent instead, and a
// finished activity is paused and destroyed. Each step runs after the one in progress, in order, as
// on the main thread's queue.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;

namespace Android.App
{
    public class Application : Context
    {
        private readonly List<Activity> _activities = new List<Activity>();
        private readonly Queue<Action> _steps = new Queue<Action>();
        private bool _running;
        private NotificationManager _notificationManager;

        public Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public override Context ApplicationContext => this;

        public virtual void OnCreate()
        {
        }

        public override void StartActivity(Intent intent) => Post(() => Launch(intent));

        public override Java.Lang.Object GetSystemService(string name)
            => name == NotificationService ? _notificationManager ??= new NotificationManager() : null;

        internal void Finish(Activity activity) => Post(() => Destroy(activity));

        private void Post(Action step)
        {
            _steps.Enqueue(step);
            if (_running)
            {
                return;
            }

            _running = true;
            try
            {
                while (_steps.Count > 0)
                {
                    _steps.Dequeue()();
                }
            }
            finally
            {
                _running = false;
            }
        }

        private void Launch(Intent intent)
        {
            var top = _activities.Count > 0 ? _activities[_activities.Count - 1] : null;
            if (top != null && top.GetType() == intent.ActivityType
                && intent.ActivityType.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTop)
            {
                top.NewIntent(intent);
                return;
            }

            top?.Pause();
            var activity = (Activity)Activator.CreateInstance(intent.ActivityType);
            _activities.Add(activity);
            activity.Create(this);
        }

        private void Destroy(Activity activity)
        {
            _activities.Remove(activity);
            activity.Destroy();
            if (_activities.Count > 0)
            {
                _activities[_activities.Count - 1].Resume();
            }
        }
    }
}
