/*
 * Application subclass that initializes the Intercom client once per process, when the application
 * is created.
 */
using System;

using Android.App;
using Android.Runtime;

namespace ValnoTro.Droid
{
    //You can specify additional application information in this attribute
    [Application(Debuggable = false)]
    public class MainApplication : Application
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transer)
            : base(handle, transer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Runs after base.OnCreate, before any activity, so the Intercom client already exists
            // when MainActivity uses it.
            IO.Intercom.Android.Intercom.Initialize(this, "INTERCOM_API_KEY", "INTERCOM_APP_ID");
        }
    }
}
