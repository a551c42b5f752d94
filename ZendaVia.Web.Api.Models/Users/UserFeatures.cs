/*
 * Per-user feature flags, each nullable so a feature can be unset as well as on or off.
 * CurrentUserInfo uses this type for both applied-for and enabled features.
 */
namespace ZendaVia.Web.Api.Models.Users
{
    public class UserFeatures
    {
        public bool? ManagedCampaigns { get; set; }
        public bool? SponsoredFollowCampaigns { get; set; }
        public bool? FreeArtistTrial { get; set; }
        public bool? AutoFreeBoost { get; set; }
        public bool? WebNotifications { get; set; }
        public bool? CampaignAccelerator { get; set; }
        public bool? ProtectedTrackInjection { get; set; }
        public bool? FeedbackCampaigns { get; set; }
        public bool? FeedbackCampaignModerator { get; set; }
    }
}
