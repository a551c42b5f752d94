/*
 * Names for the two rating types, stars and criteria, plus a body that carries one integer rating.
 */
namespace ZendaVia.Web.Api.Models.FeedbackCampaigns
{
    public static class FeedbackCampaignResponseRatingTypes
    {
        public const string Stars = "stars";
        public const string Criteria = "criteria";
    }

    public class RateFeedbackCampaignResponse
    {
        public int Rating { get; set; }
    }

}
