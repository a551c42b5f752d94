/*
 * Describes one member's response to a feedback campaign, linked by FeedbackCampaignId: its text,
 * timeline, state, credits and fee, ratings with moderated counterparts, and optional measurements
 * of time, listening and words.
 */
namespace ZendaVia.Web.Api.Models.FeedbackCampaigns
{
    using System;
    using System.Collections.Generic;
    using ZendaVia.Web.Api.Models.Users;

    public class FeedbackCampaignResponse
    {
        public int Id { get; set; }

        public int FeedbackCampaignId { get; set; }

        public UserSummary Member { get; set; }

        public string Body { get; set; }

        public DateTime Created { get; set; }

        public DateTime ReserveUntilTime { get; set; }

        /// <summary>
        /// FinishedTime and RatedTime are nullable while ReserveUntilTime is not, so those two stay
        /// null until set.
        /// </summary>
        public DateTime? FinishedTime { get; set; }

        public DateTime? RatedTime { get; set; }

        public FeedbackCampaignResponseState State { get; set; }

        public int MemberFeedbackLevel { get; set; }

        public int CreditsUsed { get; set; }

        public int CreditsFee { get; set; }

        public int? Rating { get; set; }

        /// <summary>
        /// Moderated values sit beside the originals rather than replacing them, so both can be
        /// read.
        /// </summary>
        public int? ModeratedRating { get; set; }

        public IEnumerable<FeedbackRatingCriteria> RatingCriteria { get; set; }

        public IEnumerable<FeedbackRatingCriteria> ModeratedRatingCriteria { get; set; }

        public string RatingType { get; set; }

        public bool Obfuscated { get; set; }

        public string SubmitterReply { get; set; }

        public int? TimeTakenSeconds { get; set; }

        public int? TotalListenSeconds { get; set; }

        public int? WordCount { get; set; }
    }
}
