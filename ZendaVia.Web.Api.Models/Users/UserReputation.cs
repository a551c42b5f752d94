/*
 * Reputation score, feedback level, feedback credit cost and fee, and allowed versus current
 * unrated feedback counts.
 */
namespace ZendaVia.Web.Api.Models.Users
{
    public class UserReputation
    {
        public int ReputationScore { get; set; }
        public int FeedbackLevel { get; set; }
        public int FeedbackCreditCost { get; set; }
        public int FeedbackCreditFee { get; set; }
        public int AllowedUnratedFeedbackCount { get; set; }
        public int CurrentUnratedFeedbackCount { get; set; }
    }
}
