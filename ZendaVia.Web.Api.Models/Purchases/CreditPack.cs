/*
 * A purchasable credit pack on top of SummaryBase: its SKU, pricing, credit count, availability
 * and an optional free subscription plan with claim details.
 */
namespace ZendaVia.Web.Api.Models.Purchases
{
    using System;
    using ZendaVia.Web.Api.Models.BaseTypes;
    using ZendaVia.Web.Api.Models.Users;

    public class CreditPack : SummaryBase
    {
        public String ImageUrl { get; set; }

        public String Sku { get; set; }

        public Decimal Cost { get; set; }

        public Decimal? DiscountCost { get; set; }

        /// <summary>
        /// ActualCost is stored, not computed here from Cost and DiscountCost.
        /// </summary>
        public Decimal ActualCost { get; set; }

        public Int32 Credits { get; set; }

        public Boolean Available { get; set; }

        public SubscriptionPlan FreePlan { get; set; }

        public Boolean CanClaimFreePlan { get; set; }

        public String ClaimFreePlanCode { get; set; }

        public Boolean CouponOnly { get; set; }

        public Boolean IncludesTax { get; set; }
    }
}
