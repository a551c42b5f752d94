namespace ZendaVia.Web.Api.Models.RepostCampaigns
{
    using ZendaVia.Web.Api.Models.BaseTypes;

    /// <summary>
    /// The state of a RepostCampaign.
    /// </summary>
    public class RepostCampaignState : SummaryBase
    {
    }
}
