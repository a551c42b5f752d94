/*
 * New feedback campaign for a track with a credit spend cap; Tags starts as an empty array, not
 * null.
 */
namespace ZendaVia.Web.Api.Models.FeedbackCampaigns
{
    public class NewFeedbackCampaign
    {
        public int ExternalTrackId { get; set; }
        public int MaxCreditSpend { get; set; }
        public string SubmitterMessage { get; set; }
        public string[] Tags { get; set; } = new string[0];
    }
}
