/*
 * Implements the app service on Android. Purchases and restores go through the billing client,
 * using the activity set by Init. Each store purchase is turned into an API receipt marked as
 * Android, and e-mail goes through Xamarin.Essentials. Init must run before PurchaseAsync, because
 * that activity is passed to the purchase flow.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Billing;
using ValnoTro.Core.Standard.Services;
using Xamarin.Essentials;
using ZendaVia.Web.Api.Models.Purchases;
using ZendaVia.Web.Api.Models.Shared;

namespace ValnoTro.Droid.Services
{
    /// <summary>The app's operations on the device, through the activity that hosts the app.</summary>
    public class AndroidAppService : IAppService
    {
        public Activity Activity { get; private set; }

        /// <summary>The store's billing on this device.</summary>
        public BillingClient Billing { get; set; } = new BillingClient();

        /// <summary>The Play store hands back the member's purchases by itself.</summary>
        public bool CanRestorePurchases => false;

        public void Init(Activity activity) => Activity = activity;

        public async Task<CreateIapPurchase> PurchaseAsync(string sku)
        {
            var purchase = await Billing.LaunchPurchaseFlowAsync(Activity, sku);
            // A null purchase, meaning no payment was taken, stays null so that callers can tell.
            return purchase == null ? null : Receipt(purchase);
        }

        public async Task<IList<CreateIapPurchase>> RestorePurchasesAsync()
            => (await Billing.QueryPurchasesAsync()).Select(Receipt).ToList();

        public Task ComposeEmailAsync(string to, string subject, string body)
            => Email.ComposeAsync(new EmailMessage { To = new List<string> { to }, Subject = subject, Body = body });

        /// <summary>
        /// The store's order id becomes the purchase id, and its token and SKU are copied across.
        /// </summary>
        private static CreateIapPurchase Receipt(StorePurchase purchase) => new CreateIapPurchase
        {
            ProductSku = purchase.Sku,
            PurchaseId = purchase.OrderId,
            PurchaseToken = purchase.PurchaseToken,
            DeviceType = DeviceType.Android
        };
    }
}
