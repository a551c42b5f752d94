// Stand-in for the device's store billing (Google Play's; a store, not rebuilt): the purchase flow
// opens and always ends unpaid, as when the buyer backs out, and the store holds no purchases for the
// member. No setting or start makes it take a payment.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;

namespace Android.Billing
{
    /// <summary>A purchase the store was paid for.</summary>
    public class StorePurchase
    {
        public string OrderId { get; set; }
        public string PurchaseToken { get; set; }
        public string Sku { get; set; }
    }

    public class BillingClient
    {
        /// <summary>Runs the store's purchase flow over the activity: the purchase, or null when no payment was taken.</summary>
        public virtual Task<StorePurchase> LaunchPurchaseFlowAsync(Activity activity, string sku)
        {
            Console.WriteLine($"[Store] purchase of {sku}: no payment taken");
            return Task.FromResult<StorePurchase>(null);
        }

        /// <summary>The purchases the store holds for the member's store account.</summary>
        public virtual Task<IList<StorePurchase>> QueryPurchasesAsync() => Task.FromResult<IList<StorePurchase>>(new List<StorePurchase>());
    }
}
