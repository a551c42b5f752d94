/*
 * Email notification preferences, one nullable flag per event, so null leaves a preference unset
 * rather than false. The event list overlaps with PushOptions but differs: CampaignSummary and
 * MarketingOptIn appear only here.
 */
namespace ZendaVia.Web.Api.Models.Users
{
    public class EmailOptions
    {
        public bool? RepostAccepted { get; set; }
        public bool? RepostRejected { get; set; }
        public bool? RepostExpired { get; set; }
        public bool? CampaignSummary { get; set; }
        public bool? Referrals { get; set; }
        public bool? MarketingOptIn { get; set; }
        public bool? FreeBoostAward { get; set; }
        public bool? NewRepostRequest { get; set; }
        public bool? FeedbackCampaignEvents { get; set; }
        public bool? FeedbackRated { get; set; }
        public bool? ReputationChanges { get; set; }
        public bool? ChartEntry { get; set; }
        public bool? AccountInactivityWarning { get; set; }
    }
}
