/*
 * A user's subscription plan with its billing details, lifecycle state, scheduled next plan, and
 * the limits and perks it grants. SubscriptionPlanSummary and SubscriptionState are declared here
 * as SummaryBase types with no members of their own. UserSummary.ProPlan holds the summary form.
 */
using ZendaVia.Web.Api.Models.BaseTypes;
using ZendaVia.Web.Api.Models.Purchases;
using System;

namespace ZendaVia.Web.Api.Models.Users
{
    public class SubscriptionPlan : SummaryBase
    {
        public string ImageUrl { get; set; }

        public int SubscriptionId { get; set; }
        public string Sku { get; set; }
        /// <summary>
        /// Active and SubscriptionState are separate properties, and nothing here keeps them in
        /// step.
        /// </summary>
        [Obsolete("Use the new status property")]
        public bool Active { get; set; }
        public SubscriptionState SubscriptionState { get; set; }
        public PaymentProcessor PaymentProcessor { get; set; }
        public bool Renew { get; set; }
        public int BillingPeriodMonths { get; set; }
        public string BillingPeriodTerm { get; set; }
        public DateTime SubscriptionEndTime { get; set; }
        public DateTime? NextSubscriptionPlanStartTime { get; set; }
        public SubscriptionPlanSummary NextSubscriptionPlan { get; set; }
        public int ActiveCampaignLimit { get; set; }
        public bool CanRepostPlaylist { get; set; }
        public bool CanRepostFromDifferentAccount { get; set; }
        public int FeaturedCampaignLimit { get; set; }
        public bool CustomCampaigns { get; set; }
        /// <summary>
        /// Limits typed as int? can carry no value, which stays distinct from zero, while the plain
        /// int limits always hold a number, zero included.
        /// </summary>
        public int? FavouriteListLimit { get; set; }
        public bool CanBoostCampaign { get; set; }
        public decimal? BoostCampaignCostFactor { get; set; }
        public int? MaxPendingRequests { get; set; }
        public int? MaxOtherAccountsPromoted { get; set; }
        public int SiteDiscount { get; set; }
        public bool PriorityDirectRequests { get; set; }
        public int FreeBoostsPerCampaign { get; set; }
        public int MaxCampaignBudget { get; set; }
        public bool IncludesTax { get; set; }
        public decimal Cost { get; set; }
        public string AuthorizationToken { get; set; }
    }

    public class SubscriptionPlanSummary : SummaryBase
    {
    }

    public class SubscriptionState : SummaryBase
    {
    }
}
