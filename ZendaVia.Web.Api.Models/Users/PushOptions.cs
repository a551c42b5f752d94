/*
 * Push notification preferences with nullable flags, so unset stays distinct from false. The event
 * set overlaps with EmailOptions but differs: CampaignFinished and MysteryBoxDraw appear only
 * here.
 */
namespace ZendaVia.Web.Api.Models.Users
{
    public class PushOptions
    {
        public bool? RepostAccepted { get; set; }
        public bool? RepostRejected { get; set; }
        public bool? RepostExpired { get; set; }
        public bool? CampaignFinished { get; set; }
        public bool? Referrals { get; set; }
        public bool? FreeBoostAward { get; set; }
        public bool? NewRepostRequest { get; set; }
        public bool? MysteryBoxDraw { get; set; }
        public bool? ChartEntry { get; set; }
        public bool? AccountInactivityWarning { get; set; }
        public bool? FeedbackCampaignEvents { get; set; }
        public bool? FeedbackRated { get; set; }
        public bool? ReputationChanges { get; set; }
    }
}
