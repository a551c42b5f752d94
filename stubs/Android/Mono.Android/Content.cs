// Stand-in for Android.Content and Android.Content.PM of Mono.Android: contexts (the application
// and its activities), the intent that starts an activity and carries extras, and the package enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";

        public abstract Context ApplicationContext { get; }

        /// <summary>
        /// The app's private files. The device keeps them under the folder VALNOTRO_DEVICE_DIR names
        /// (by default one in the temp folder); a new folder is a new install.
        /// </summary>
        public virtual Java.IO.File FilesDir
        {
            get
            {
                var root = Environment.GetEnvironmentVariable("VALNOTRO_DEVICE_DIR") ?? Path.Combine(Path.GetTempPath(), "valnotro-device");
                return new Java.IO.File(Directory.CreateDirectory(Path.Combine(root, "files")).FullName);
            }
        }

        public abstract void StartActivity(Intent intent);

        public abstract Java.Lang.Object GetSystemService(string name);
    }

    public class Intent : Java.Lang.Object
    {
        private readonly Dictionary<string, string> _extras = new Dictionary<string, string>();

        public Intent(Context packageContext, Type type)
        {
            ActivityType = type;
        }

        internal Type ActivityType { get; }

        public Intent PutExtra(string name, string value)
        {
            _extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var value) ? value : null;
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}
