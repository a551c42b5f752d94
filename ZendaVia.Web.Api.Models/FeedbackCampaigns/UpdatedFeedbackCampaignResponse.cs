/*
 * Updated response text in Body, along with the track play trace id.
 */
namespace ZendaVia.Web.Api.Models.FeedbackCampaigns
{
    public class UpdatedFeedbackCampaignResponse
    {
        public string Body { get; set; }
        public string TrackPlayTraceId { get; set; }
    }
}
