/*
 * Holds a single reply string in a class of its own.
 */
namespace ZendaVia.Web.Api.Models.FeedbackCampaigns
{
    public class FeedbackCampaignResponseReply
    {
        public string Reply { get; set; }
    }
}
