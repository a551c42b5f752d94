/*
 * Extends a response with the full feedback campaign it belongs to.
 */
namespace ZendaVia.Web.Api.Models.FeedbackCampaigns
{
    public class FeedbackCampaignResponseWithCampaign : FeedbackCampaignResponse
    {
        public FeedbackCampaign FeedbackCampaign { get; set; }
    }
}
