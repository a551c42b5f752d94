/*
 * Submission carrying only a track play trace id.
 */
namespace ZendaVia.Web.Api.Models.FeedbackCampaigns
{
    public class SubmitFeedbackCampaignResponse
    {
        public string TrackPlayTraceId { get; set; }
    }
}
