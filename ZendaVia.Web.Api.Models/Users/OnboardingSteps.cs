/*
 * Onboarding progress in three stages of four steps each. The stage properties are mutually
 * exclusive: stage two can be true only when every stage-one step is done, and stage three only
 * when both earlier stages are complete.
 */
namespace ZendaVia.Web.Api.Models.Users
{
    public class OnboardingSteps
    {
        public bool GenresConfirmed { get; set; }

        public bool RepostTrack { get; set; }
        public bool RequestRepost { get; set; }
        public bool StartCampaign { get; set; }

        public bool ConfigureSocials { get; set; }
        public bool CommentOnTrack { get; set; }
        public bool FavouriteMember { get; set; }
        public bool ReferAFriend { get; set; }

        public bool DownloadApp { get; set; }
        public bool FollowSocials { get; set; }
        public bool LeaveReview { get; set; }
        public bool DownloadSamplePack { get; set; }

        /// <summary>
        /// HideSteps plays no part in the stage calculations below.
        /// </summary>
        public bool HideSteps { get; set; }
        public bool IsOnboarding => !GenresConfirmed || !RepostTrack || !RequestRepost || !StartCampaign;
        /// <summary>
        /// With all stage-one steps done but ReferAFriend false, IsOnboarding is false and
        /// IsOnboarding2 is true.
        /// </summary>
        public bool IsOnboarding2 => !IsOnboarding && (!ConfigureSocials || !CommentOnTrack || !FavouriteMember || !ReferAFriend);
        public bool IsOnboarding3 => !IsOnboarding && !IsOnboarding2 && (!DownloadApp || !FollowSocials || !LeaveReview || !DownloadSamplePack);
    }
}
