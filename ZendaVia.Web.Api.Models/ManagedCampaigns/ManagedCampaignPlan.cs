namespace ZendaVia.Web.Api.Models.ManagedCampaigns
{
    using System;
    using ZendaVia.Web.Api.Models.BaseTypes;
    using ZendaVia.Web.Api.Models.Users;

    /// <summary>
    /// A purchasable managed-campaign plan on top of SummaryBase, giving its reach, SKU,
    /// availability and pricing.
    /// </summary>
    public class ManagedCampaignPlan : SummaryBase
    {
        public String ImageUrl { get; set; }

        public String Sku { get; set; }

        public Boolean Available { get; set; }

        public Int32 Reach { get; set; }

        public Decimal Cost { get; set; }

        public Decimal? DiscountCost { get; set; }

        /// <summary>
        /// ActualCost is a plain stored value, not derived here from Cost and the nullable
        /// DiscountCost.
        /// </summary>
        public Decimal ActualCost { get; set; }

        public Boolean CouponOnly { get; set; }

        public Boolean IncludesTax { get; set; }
    }
}
