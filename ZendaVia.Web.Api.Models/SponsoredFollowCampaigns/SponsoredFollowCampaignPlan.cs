/*
 * A purchasable plan for a sponsored follow campaign. Cost, DiscountCost and ActualCost are stored
 * independently, and nothing here computes ActualCost from the other two.
 */
using ZendaVia.Web.Api.Models.BaseTypes;

namespace ZendaVia.Web.Api.Models.SponsoredFollowCampaigns
{
    public class SponsoredFollowCampaignPlan : SummaryBase
    {
        public string ImageUrl { get; set; }
        public string Sku { get; set; }
        public bool Available { get; set; }
        public int Follows { get; set; }
        public decimal Cost { get; set; }
        public decimal? DiscountCost { get; set; }
        public decimal ActualCost { get; set; }
        public bool CouponOnly { get; set; }
        public bool IncludesTax { get; set; }
    }
}
