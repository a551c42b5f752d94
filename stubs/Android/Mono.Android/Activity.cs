// Stand-in for Android.App.Activity of Mono.Android: a screen of the app, whose lifecycle its
// Application runs (see Application.cs). Back finishes it, as on a device.
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public partial class Activity : Context
    {
        private bool _resumed;

        public Application Application { get; private set; }

        public override Context ApplicationContext => Application;

        public bool IsFinishing { get; private set; }

        public override void StartActivity(Intent intent) => Application.StartActivity(intent);

        public override Java.Lang.Object GetSystemService(string name) => Application.GetSystemService(name);

        public virtual void Finish()
        {
            if (!IsFinishing)
            {
                IsFinishing = true;
                Application.Finish(this);
            }
        }

        public virtual void OnBackPressed() => Finish();

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        internal void Create(Application application)
        {
            Application = application;
            // The saved state is always null here, whereas Android passes the bundle a recreated
            // activity saved.
            OnCreate(null);
            if (!IsFinishing)
            {
                OnStart();
                Resume();
            }
        }

        internal void Resume()
        {
            if (!_resumed && !IsFinishing)
            {
                _resumed = true;
                OnResume();
            }
        }

        internal void Pause()
        {
            if (_resumed)
            {
                _resumed = false;
                OnPause();
            }
        }

        internal void NewIntent(Intent intent)
        {
            var wasResumed = _resumed;
            Pause();
            OnNewIntent(intent);
            if (wasResumed)
            {
                Resume();
            }
        }

        /// <summary>
        /// Goes from pause straight to OnDestroy. This stub has no OnStop, unlike Android, which
        /// calls onStop between onPause and onDestroy.
        /// </summary>
        internal void Destroy()
        {
            Pause();
            OnDestroy();
        }
    }
}
