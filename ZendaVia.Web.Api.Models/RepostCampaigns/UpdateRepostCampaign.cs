/*
 * Edit request for a repost campaign, holding comment incentive settings, per-repost limits and
 * genre requirements.
 */
namespace ZendaVia.Web.Api.Models.RepostCampaigns
{
    using System;
    using Api.Models.RepostCampaigns;
    using ZendaVia.Web.Api.Models.Shared;

    public class UpdateRepostCampaign : IRepostCampaignCustomRules
    {
        /// <summary>
        /// CommentIncentiveCredits and EnableIncentivisedCommentRules are not nullable here as they
        /// are in NewRepostCampaign, so unset values read as zero and false.
        /// </summary>
        public Int32 CommentIncentiveCredits { get; set; }

        // Per-repost Campaign rules
        public Boolean EnableIncentivisedCommentRules { get; set; }

        public Int32? MaxReposterFollowers { get; set; }

        public Int32? DayRepostLimit { get; set; }

        public Int32? DayRepostAvgLimit { get; set; }

        public Int32? HourRepostLimit { get; set; }

        public Boolean RequireGenreMatch { get; set; }

        public Boolean RequireUserGenreMatch { get; set; }
    }
}
