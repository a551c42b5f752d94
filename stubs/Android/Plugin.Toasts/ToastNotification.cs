// Stand-in for Plugin.Toasts on Android. Nothing in the app shows a toast, so Init has nothing to
// set up.
using Android.App;

namespace Plugin.Toasts
{
    public class ToastNotification
    {
        public static void Init(Activity activity)
        {
        }
    }
}
