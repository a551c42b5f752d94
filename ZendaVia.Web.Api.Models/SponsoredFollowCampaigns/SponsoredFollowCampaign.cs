/*
 * A sponsored follow campaign as the API returns it: the submitter, the promoted external profile,
 * follow target and progress, lifecycle times, state, plan and purchase. The nullable times and
 * LostFollows keep an absent value distinct from a default date or from zero. State and Plan are
 * SummaryBase-derived objects, not enums.
 */
using System;
using ZendaVia.Web.Api.Models.Purchases;
using ZendaVia.Web.Api.Models.Users;

namespace ZendaVia.Web.Api.Models.SponsoredFollowCampaigns
{
    public class SponsoredFollowCampaign
    {
        public int Id { get; set; }

        public UserSummary Submitter { get; set; }

        public string ExternalProfileName { get; set; }
        public int ExternalProfileId { get; set; }
        public string ExternalProfileUrl { get; set; }
        public string ExternalProfileAvatarUrl { get; set; }
        public string ExternalProfileAvatarUrlSmall { get; set; }

        /// <summary>
        /// No relation between CurrentFollows, TargetFollows and LostFollows is enforced here.
        /// </summary>
        public int FollowerBidCredits { get; set; }
        public int TargetFollows { get; set; }
        public int CurrentFollows { get; set; }
        public int? LostFollows { get; set; }

        public DateTime Created { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? FinishTime { get; set; }
        public DateTime? MonitorUntilTime { get; set; }
        public DateTime? ReplacementFinishTime { get; set; }
        
        public SponsoredFollowCampaignState State { get; set; }

        public SponsoredFollowCampaignPlan Plan { get; set; }

        public Purchase Purchase { get; set; }
    }
}
