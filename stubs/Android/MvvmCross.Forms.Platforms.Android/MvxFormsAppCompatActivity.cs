// Stand-in for MvvmCross.Forms.Platforms.Android.Views.MvxFormsAppCompatActivity (not served by any
// registry here): the Forms activity that runs the process's MvvmCross setup when created, then shows
// the Forms app and runs the app start.
using Android.OS;
using MvvmCross.Forms.Platforms.Android.Core;
using Xamarin.Forms.Platform.Android;

namespace MvvmCross.Forms.Platforms.Android.Views
{
    public abstract class MvxFormsAppCompatActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            var setup = MvxFormsAndroidSetup.For(this);
            setup.EnsureInitialized();
            LoadApplication(setup.FormsApplication);
            setup.StartOnce();
        }
    }
}
