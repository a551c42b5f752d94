using System.Threading.Tasks;
using MvvmCross;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Statics;
using ZendaVia.Web.Api.Models.Account;
using ZendaVia.Web.Api.Models.Shared;

namespace ValnoTro.Core.Standard.Utils
{
    /// <summary>Push registration: hands this install's push token to the web API, which sends the member's pushes.</summary>
    public static class SnsUtils
    {
        /// <summary>The push service that issued the token.</summary>
        public enum Platform
        {
            FCM
        }

        public static Task RegisterDevice(Platform platform, string token)
            => Mvx.IoCProvider.Resolve<IAccountDataSource>().RegisterDeviceAsync(new DeviceRegistration
            {
                InstallId = SettingsStorage.InstallId,
                Info = platform.ToString(),
                DeviceType = DeviceType.Android,
                Endpoint = token
            });
    }
}
