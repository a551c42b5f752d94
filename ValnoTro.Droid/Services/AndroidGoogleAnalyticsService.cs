// Stand-in for the Google Analytics tracker (an analytics service, not rebuilt): each page view is
// written to the log (standard error) instead.
using System;
using Android.App;
using ValnoTro.Core.Standard.Services;

namespace ValnoTro.Droid.Services
{
    public class AndroidGoogleAnalyticsService : IGoogleAnalyticsService
    {
        public Activity Activity { get; private set; }

        public void Init(Activity activity) => Activity = activity;

        public void TrackPage(string pageName) => Console.Error.WriteLine($"[Google Analytics] page {pageName}");
    }
}
