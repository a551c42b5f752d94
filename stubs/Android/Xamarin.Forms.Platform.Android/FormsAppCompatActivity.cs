// Stand-in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: the activity that hosts a
// Xamarin.Forms application. Created, it starts the Forms platform stand-in; it shows the application
// it is given (see Forms.LoadApplication); back goes to the page on screen first, as on a device, and
// finishes the activity when no page takes it.
using System.Linq;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        private Application _application;

        /// <summary>The layouts the tab bar and the toolbar are made from; nothing is drawn here, so none is read.</summary>
        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Forms.Init();
        }

        protected void LoadApplication(Application application)
        {
            _application = application;
            Forms.LoadApplication(application);
        }

        public override void OnBackPressed()
        {
            var mainPage = _application?.MainPage;
            var page = mainPage?.Navigation.ModalStack.LastOrDefault() ?? mainPage;
            if (page?.SendBackButtonPressed() != true)
            {
                base.OnBackPressed();
            }
        }
    }
}
