/*
 * Describes a managed campaign: who submitted and hosts it, the track, target against current
 * reach, its schedule and run times, engagement counts, and its state, plan and purchase.
 */
namespace ZendaVia.Web.Api.Models.ManagedCampaigns
{
    using System;
    using ZendaVia.Web.Api.Models.Purchases;
    using ZendaVia.Web.Api.Models.Users;

    public class ManagedCampaign
    {
        public int Id { get; set; }

        public UserSummary Submitter { get; set; }

        public UserSummary Host { get; set; }

        public Shared.Track Track { get; set; }

        public Int32 TargetReach { get; set; }

        public Int32 CurrentReach { get; set; }

        public String SubmitterMessage { get; set; }

        public DateTime Created { get; set; }

        /// <summary>
        /// ScheduledStartTime, StartTime and FinishTime are nullable, so each stays null until that
        /// step is set, while Created always has a value.
        /// </summary>
        public DateTime? ScheduledStartTime { get; set; }

        public DateTime? StartTime { get; set; }

        public DateTime? FinishTime { get; set; }

        public Boolean RepostForDifferentArtist { get; set; }

        public Int32 RepostCount { get; set; }

        public Int32 LikeCount { get; set; }

        public Int32 CommentCount { get; set; }

        public Int32 FollowSubmitterCount { get; set; }

        public Int32 FollowArtistCount { get; set; }

        public ManagedCampaignState ManagedCampaignState { get; set; }

        public ManagedCampaignPlan ManagedCampaignPlan { get; set; }

        public Purchase Purchase { get; set; }
    }
}
