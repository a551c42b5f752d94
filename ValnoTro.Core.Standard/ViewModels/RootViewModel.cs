using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Statics;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>
    /// The root of the tabs: shows them, asks for the login when no session is stored, opens the
    /// settings, and reloads the signed-in member when the app comes back to the foreground.
    /// </summary>
    public class RootViewModel : BaseViewModel
    {
        /// <summary>The tabs, in the order of RootPage's tab indices; then the other tab pages under it.</summary>
        private static readonly Type[] TabViewModels =
        {
            typeof(CampaignsViewModel),
            typeof(MeCampaignsViewModel),
            typeof(MembersViewModel),
            typeof(RepostRequestsViewModel),
            typeof(ProfileViewModel),
            typeof(ShopCreditsViewModel)
        };

        private readonly IAccountDataSource _accountDataSource;

        public RootViewModel(IAccountDataSource accountDataSource)
        {
            _accountDataSource = accountDataSource;
            SettingsCommand = new MvxCommand(() => MessagingCenter.Send(this, "ShowSettings"));
            ShowInitialViewModelsCommand = new MvxAsyncCommand(ShowInitialViewModelsAsync);
            MessagingCenter.Subscribe<BroadcastMessage>(this, "RefreshUserData", _ => RefreshUser());
        }

        public IMvxCommand SettingsCommand { get; }

        public IMvxAsyncCommand ShowInitialViewModelsCommand { get; }

        private async Task ShowInitialViewModelsAsync()
        {
            var navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            foreach (var tab in TabViewModels)
            {
                await navigationService.Navigate(tab);
            }

            if (SettingsStorage.Token == null)
            {
                MessagingCenter.Send(this, "ShowLogin");
            }
        }

        private async void RefreshUser()
        {
            if (SettingsStorage.Token != null)
            {
                await RunApiAsync(() => _accountDataSource.GetCurrentUserAsync(true));
            }
        }
    }
}
