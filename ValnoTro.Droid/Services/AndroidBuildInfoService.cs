using Android.OS;
using ValnoTro.Core.Standard.Services;

namespace ValnoTro.Droid.Services
{
    /// <summary>The app's version (the head's assembly version) and the device's maker and model.</summary>
    public class AndroidBuildInfoService : IBuildInfoService
    {
        public string GetVersionNumber() => typeof(AndroidBuildInfoService).Assembly.GetName().Version.ToString(3);

        public string DeviceName() => $"{Build.Manufacturer} {Build.Model}";
    }
}
