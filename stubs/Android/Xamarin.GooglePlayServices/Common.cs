// Stand-in for Xamarin.GooglePlayServices.Basement and .Base (Android.Gms.Common and
// Android.Gms.Common.Apis): the device has Google Play services, up to date.
using Android.Content;

namespace Android.Gms.Common
{
    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
    }

    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
    }
}

namespace Android.Gms.Common.Apis
{
    /// <summary>The status codes of Play services calls; it makes the namespace the head imports exist.</summary>
    public static class CommonStatusCodes
    {
        public const int Success = 0;
    }
}
