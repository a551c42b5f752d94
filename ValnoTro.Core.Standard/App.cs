/*
 * Sets up the MvvmCross container at startup and makes RootViewModel the first screen. One
 * ApiClient is built at once and registered as a singleton. The data sources and services are
 * registered lazily, so each is built on first resolve and then reused. The data sources receive
 * the shared ApiClient through their constructors.
 */
using MvvmCross;
using MvvmCross.ViewModels;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Helpers;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.ViewModels;

namespace ValnoTro.Core.Standard
{
    /// <summary>The core app: registers the data sources and services that the view models use, and starts at the root.</summary>
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            Mvx.IoCProvider.RegisterSingleton(new ApiClient());
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAccountDataSource, AccountDataSource>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IRepostCampaignDataSource, RepostCampaignDataSource>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IRepostRequestDataSource, RepostRequestDataSource>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUserDataSource, UserDataSource>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAudioService, AudioService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUrlResolverService, UrlResolverService>();
            RegisterAppStart<RootViewModel>();
        }
    }
}
