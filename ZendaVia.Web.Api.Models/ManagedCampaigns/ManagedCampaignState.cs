namespace ZendaVia.Web.Api.Models.ManagedCampaigns
{
    using ZendaVia.Web.Api.Models.BaseTypes;

    /// <summary>
    /// State of a managed campaign, with no members beyond SummaryBase.
    /// </summary>
    public class ManagedCampaignState : SummaryBase
    {
    }
}
