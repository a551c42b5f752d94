/*
 * Request to record an in-app purchase: product SKU, store purchase id and token, developer
 * payload, device type and bundle id.
 */
namespace ZendaVia.Web.Api.Models.Purchases
{
    using System;
    using ZendaVia.Web.Api.Models.Shared;

    public class CreateIapPurchase
    {
        public String ProductSku { get; set; }

        public String PurchaseId { get; set; }

        public String PurchaseToken { get; set; }

        public String DeveloperPayload { get; set; }

        public DeviceType DeviceType { get; set; }

        public String BundleId { get; set; }
    }
}
