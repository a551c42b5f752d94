/*
 * Loads the member and every credit pack together as a single list page, and derives display
 * strings from the member. Buying asks the device store for a receipt, posts it to the API, then
 * refetches the member so the credit count shown includes the new pack. A null receipt ends the
 * purchase with a message and makes no API call. A RefreshUserData broadcast reloads the list
 * through RefreshAsync, which refetches the member as well.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.Statics;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.Users;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>
    /// The member's credits, plan and referral code, and the credit packs on sale, bought through the
    /// device's store: the API credits a pack once the store has taken the payment.
    /// </summary>
    public class ShopCreditsViewModel : BaseListViewModel<CreditPackItemViewModel>
    {
        private readonly IAccountDataSource _accountDataSource;
        private readonly IAppService _appService;
        private CurrentUserLegacy _user;

        public ShopCreditsViewModel(IAccountDataSource accountDataSource, IAppService appService)
        {
            _accountDataSource = accountDataSource;
            _appService = appService;
            ViewProfileCommand = new MvxCommand(() => MessagingCenter.Send(this, "ShowProfile", new ProfileNavObject { User = User }));
            ReferralInfoCommand = new MvxCommand(() => MessagingCenter.Send(this, "OpenReferralInfo"));
            BuyCommand = new MvxAsyncCommand<CreditPackItemViewModel>(BuyAsync);
            MessagingCenter.Subscribe<BroadcastMessage>(this, "RefreshUserData", async _ => await RefreshAsync());
        }

        public CurrentUserLegacy User
        {
            get => _user;
            private set
            {
                // Both texts are derived from User, so they are raised on every set, even when
                // SetProperty found the value unchanged.
                SetProperty(ref _user, value);
                RaisePropertyChanged(nameof(CreditsText));
                RaisePropertyChanged(nameof(SubscriptionText));
            }
        }

        /// <summary>
        /// A missing member counts as 0. N0 with the invariant culture groups thousands with
        /// commas, so 12345 gives "12,345 Credits".
        /// </summary>
        public string CreditsText => string.Format(CultureInfo.InvariantCulture, "{0:N0} Credits", User?.StandardCredits ?? 0);

        public string SubscriptionText
        {
            get
            {
                var plan = User?.SubscriptionPlan;
                // A plan that costs 0 shows as "Free plan", the same as having no plan.
                if (plan == null || plan.Cost == 0)
                {
                    return "Free plan";
                }

                // For example, text "Pro" with Renew false gives "Pro plan, ends ", followed by
                // the end day as day, short month name and four-digit year.
                return $"{plan.text} plan, {(plan.Renew ? "renews" : "ends")} {plan.SubscriptionEndTime.ToString("d MMM yyyy", CultureInfo.InvariantCulture)}";
            }
        }

        public string ShareToEarnText => "Share your code to earn 50 credits for each referral";

        public IMvxCommand ViewProfileCommand { get; }

        public IMvxCommand ReferralInfoCommand { get; }

        public IMvxAsyncCommand BuyCommand { get; }

        /// <summary>The member, then every pack on sale: one page holds them all.</summary>
        protected override async Task<(IEnumerable<CreditPackItemViewModel> Items, int Total)> LoadPageAsync(int offset, int fetch)
        {
            User = await _accountDataSource.GetCurrentUserAsync(true);
            var packs = await _accountDataSource.GetCreditPacksAsync();
            // Offset and fetch are ignored. The whole catalogue comes back with its own count as
            // the total, so the total equals the number of items loaded on the first page.
            return (packs.Select(p => new CreditPackItemViewModel(p)).ToList(), packs.Count);
        }

        private async Task BuyAsync(CreditPackItemViewModel item)
        {
            // The Android app service turns a null store purchase into a null receipt, which is
            // the case checked next.
            var receipt = await _appService.PurchaseAsync(item.CreditPack.Sku);
            if (receipt == null)
            {
                Message = new UserMessage("Purchase not completed", "The store took no payment, so no credits were added.");
                return;
            }

            // If either the purchase post or the member refetch fails, the thank-you message is
            // not shown.
            if (await RunApiAsync(async () =>
            {
                await _accountDataSource.CreateIapPurchaseAsync(receipt);
                User = await _accountDataSource.GetCurrentUserAsync(true);
            }))
            {
                // The pack's own CreditsText supplies the amount shown in the message.
                Message = new UserMessage("Thank you", $"{item.CreditsText} were added to your account.");
            }
        }
    }
}
