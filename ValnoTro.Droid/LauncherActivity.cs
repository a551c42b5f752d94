using Android.App;
using Android.Content;
using Android.OS;

namespace ValnoTro.Droid
{
    /// <summary>The app's entry in the launcher: it starts MainActivity and leaves the back stack.</summary>
    [Activity(Label = "GallaRen", Icon = "@mipmap/icon", Theme = "@style/AppTheme", MainLauncher = true)]
    public class LauncherActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivity(new Intent(this, typeof(MainActivity)));
            Finish();
        }
    }
}
