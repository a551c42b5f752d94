using Android.App;
using ValnoTro.Core.Standard.Services;

namespace ValnoTro.Droid.Services
{
    /// <summary>The app's operations on the device, through the activity that hosts the app.</summary>
    public class AndroidAppService : IAppService
    {
        public Activity Activity { get; private set; }

        public void Init(Activity activity) => Activity = activity;
    }
}
