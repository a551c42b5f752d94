/*
 * Models for the signed-in user's own view of their account. CurrentUserInfo extends the public
 * User profile with account-only data such as email state, credits, plan, notification options,
 * onboarding progress and feature flags. CurrentUserInfoCounts carries eleven pending, campaign,
 * favourite and blacklist counts on its own, while CurrentUserLegacy places the same eleven counts
 * directly on a CurrentUserInfo, giving one flat object.
 */
namespace ZendaVia.Web.Api.Models.Users
{
    public class CurrentUserInfo : User
    {
        /// <summary>
        /// UserHash, AndroidUserHash and IosUserHash are independent values, and none is computed
        /// from another in this class.
        /// </summary>
        public string UserHash { get; set; }
        public string AndroidUserHash { get; set; }
        public string IosUserHash { get; set; }
        public string Email { get; set; }
        public bool EmailValid { get; set; }
        public bool EmailConfirmed { get; set; }
        public bool EmailBounced { get; set; }
        public bool CanAcceptSubmissions { get; set; }
        public string UnableToAcceptSubmissionsReason { get; set; }
        public bool CanRepostCampaigns { get; set; }
        public string MemberType { get; set; }
        public bool CanClaimFreeCredits { get; set; }
        public System.DateTime? LastFreeCreditsClaimTime { get; set; }
        public string ReferralCode { get; set; }
        public string ReferralUrl { get; set; }
        public int StandardCredits { get; set; }
        public int? NormalizedFollowerScore { get; set; }
        public SubscriptionPlan SubscriptionPlan { get; set; }
        public EmailOptions EmailOptions { get; set; }
        public PushOptions PushOptions { get; set; }
        public OnboardingSteps OnboardingSteps { get; set; }

        /// <summary>
        /// Both use UserFeatures, whose nullable flags allow a feature to be left unset as well as
        /// true or false.
        /// </summary>
        public UserFeatures AppliedForFeatures { get; set; }
        public UserFeatures EnabledForFeatures { get; set; }

        public bool OptedInToTicketDraws { get; set; }

        public bool AcceptedTermsOfUse { get; set; }

        public string RequestIpCountryCode { get; set; }
        public bool RequestIpIsEU { get; set; }
    }

    public class CurrentUserInfoCounts
    {
        public int PendingRequestsCount { get; set; }
        public int ActiveCampaignsCount { get; set; }
        public int RecommendedProCampaignsCount { get; set; }
        public int RecommendedCampaignsCount { get; set; }
        public int AllActiveCampaignsCount { get; set; }
        public int SelectedCampaignsCount { get; set; }
        public int OutgoingPendingRequestsCount { get; set; }
        public int ActiveFeedbackCampaignsCount { get; set; }
        public int FeedbackCampaignsRequiringAttentionCount { get; set; }
        public int FavouriteCount { get; set; }
        public int BlacklistCount { get; set; }
    }

    /// <summary>
    /// These counts are declared separately from CurrentUserInfoCounts, so a count added to one
    /// class is not added to the other, and nothing here copies values between them.
    /// </summary>
    public class CurrentUserLegacy : CurrentUserInfo
    {
        public int PendingRequestsCount { get; set; }
        public int ActiveCampaignsCount { get; set; }
        public int RecommendedProCampaignsCount { get; set; }
        public int RecommendedCampaignsCount { get; set; }
        public int AllActiveCampaignsCount { get; set; }
        public int SelectedCampaignsCount { get; set; }
        public int OutgoingPendingRequestsCount { get; set; }
        public int ActiveFeedbackCampaignsCount { get; set; }
        public int FeedbackCampaignsRequiringAttentionCount { get; set; }
        public int FavouriteCount { get; set; }
        public int BlacklistCount { get; set; }
    }
}
