using Android.App;
using ValnoTro.Core.Standard.Services;

namespace ValnoTro.Droid.Services
{
    /// <summary>Rating the app in the store, through the activity that hosts the app.</summary>
    public class AndroidRateService : IRateService
    {
        public Activity Activity { get; private set; }

        public void Init(Activity activity) => Activity = activity;
    }
}
