using System;
using Android.App;
using ValnoTro.Core.Standard.Services;

namespace ValnoTro.Droid.Services
{
    /// <summary>Rating the app in the store, through the activity that hosts the app.</summary>
    public class AndroidRateService : IRateService
    {
        public Activity Activity { get; private set; }

        public void Init(Activity activity) => Activity = activity;

        /// <summary>The store is not on this device: the page it would open is written to standard output.</summary>
        public void RateApp() => Console.WriteLine("[Store] rate the app: store page of GallaRen");
    }
}
