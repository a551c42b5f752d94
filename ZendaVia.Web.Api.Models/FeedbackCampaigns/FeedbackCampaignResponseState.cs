/*
 * State of a feedback campaign response, with no members beyond those of SummaryBase.
 */
namespace ZendaVia.Web.Api.Models.FeedbackCampaigns
{
    using ZendaVia.Web.Api.Models.BaseTypes;

    public class FeedbackCampaignResponseState : SummaryBase
    {
    }
}
