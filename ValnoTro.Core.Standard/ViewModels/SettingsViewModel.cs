/*
 * Backs the settings menu. Most entries only send a MessagingCenter message with no payload, which
 * a listening page acts on. Restoring purchases, contacting support, rating and logging out call
 * the injected services instead. Restore asks the device store for receipts and posts each one to
 * the API inside RunApiAsync, showing a message only when that returns true. Support builds an
 * e-mail footer naming the member, the app version and the device.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>The settings menu: the pages it opens, support, rating, restoring purchases and logging out.</summary>
    public class SettingsViewModel : BaseViewModel
    {
        private const string SupportEmail = "support@mobile-app.example";

        private readonly IAccountDataSource _accountDataSource;
        private readonly IAppService _appService;
        private readonly IRateService _rateService;
        private readonly IBuildInfoService _buildInfoService;

        public SettingsViewModel(IAccountDataSource accountDataSource, IAppService appService, IRateService rateService, IBuildInfoService buildInfoService)
        {
            _accountDataSource = accountDataSource;
            _appService = appService;
            _rateService = rateService;
            _buildInfoService = buildInfoService;
            // Sending a message that no page has subscribed to does nothing, so each of these
            // entries depends on a matching subscriber.
            ProfileSettingsCommand = new MvxCommand(() => MessagingCenter.Send(this, "OpenProfileSettings"));
            ConfigureGenresCommand = new MvxCommand(() => MessagingCenter.Send(this, "OpenConfigureGenres"));
            WalkthroughCommand = new MvxCommand(() => MessagingCenter.Send(this, "OpenWalkthrough"));
            GettingStartedCommand = new MvxCommand(() => MessagingCenter.Send(this, "OpenGettingStartedGuide"));
            RestorePurchasesCommand = new MvxAsyncCommand(RestorePurchasesAsync);
            SupportCommand = new MvxAsyncCommand(ContactSupportAsync);
            RateCommand = new MvxCommand(_rateService.RateApp);
            LogOutCommand = new MvxCommand(LogOut);
        }

        /// <summary>
        /// Read on every get. For example, a service version of 1.2.3 gives "Version 1.2.3".
        /// </summary>
        public string VersionInfo => $"Version {_buildInfoService.GetVersionNumber()}";

        /// <summary>
        /// The Android app service returns false, so this is false on Android.
        /// </summary>
        public bool CanShowRestore => _appService.CanRestorePurchases;

        /// <summary>
        /// A fixed true: the walkthrough entry is offered on every device.
        /// </summary>
        public bool CanShowWalkthrough => true;

        public IMvxCommand ProfileSettingsCommand { get; }

        public IMvxCommand ConfigureGenresCommand { get; }

        public IMvxAsyncCommand RestorePurchasesCommand { get; }

        public IMvxCommand WalkthroughCommand { get; }

        public IMvxCommand GettingStartedCommand { get; }

        public IMvxAsyncCommand SupportCommand { get; }

        public IMvxCommand RateCommand { get; }

        public IMvxCommand LogOutCommand { get; }

        /// <summary>Hands the API every receipt the store holds; it credits those not credited yet.</summary>
        private async Task RestorePurchasesAsync()
        {
            // The store is asked first, and the API loop runs only once all receipts are in.
            var receipts = await _appService.RestorePurchasesAsync();
            if (await RunApiAsync(async () =>
            {
                // Receipts are posted one at a time, in order. An exception stops the loop, so
                // later receipts are not posted in this run.
                foreach (var receipt in receipts)
                {
                    await _accountDataSource.CreateIapPurchaseAsync(receipt);
                }
            }))
            {
                // An empty store still counts as success. Zero receipts give the "no purchases"
                // text, and one or more give the "restored" text.
                Message = new UserMessage("Restore Purchases", receipts.Count == 0 ? "The store holds no purchases to restore." : "Your purchases were restored.");
            }
        }

        private async Task ContactSupportAsync()
        {
            // Stays as this placeholder unless the lookup inside RunApiAsync completes and
            // overwrites it.
            var user = "Unknown User";
            await RunApiAsync(async () =>
            {
                var current = await _accountDataSource.GetCurrentUserAsync(false);
                // For example, name N and id 42 give "N (42)".
                user = $"{current.Name} ({current.Id})";
            });
            // The body starts with two line breaks, so the footer sits below where the message
            // text begins.
            var body = $"{Environment.NewLine}{Environment.NewLine}From {user}, version {_buildInfoService.GetVersionNumber()} on {_buildInfoService.DeviceName()}";
            await _appService.ComposeEmailAsync(SupportEmail, "GallaRen App Support", body);
        }

        /// <summary>Forgets the session first; the page then closes the settings and the app shows the login.</summary>
        private void LogOut()
        {
            _accountDataSource.LogOut();
            MessagingCenter.Send(this, "Logout");
        }
    }
}
