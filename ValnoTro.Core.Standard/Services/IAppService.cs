using System.Collections.Generic;
using System.Threading.Tasks;
using ZendaVia.Web.Api.Models.Purchases;

namespace ValnoTro.Core.Standard.Services
{
    /// <summary>The app's operations on the device, which the platform head provides.</summary>
    public interface IAppService
    {
        /// <summary>Whether the device's store lets the member restore purchases by hand.</summary>
        bool CanRestorePurchases { get; }

        /// <summary>Buys the product in the device's store: the store's receipt, or null when it took no payment.</summary>
        Task<CreateIapPurchase> PurchaseAsync(string sku);

        /// <summary>The receipts of the purchases the store holds for the member.</summary>
        Task<IList<CreateIapPurchase>> RestorePurchasesAsync();

        /// <summary>Opens the device's e-mail composer with the message.</summary>
        Task ComposeEmailAsync(string to, string subject, string body);
    }
}
