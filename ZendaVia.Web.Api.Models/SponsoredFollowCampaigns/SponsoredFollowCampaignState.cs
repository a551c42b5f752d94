/*
 * A campaign state carrying only the members it inherits from SummaryBase.
 */
using ZendaVia.Web.Api.Models.BaseTypes;

namespace ZendaVia.Web.Api.Models.SponsoredFollowCampaigns
{
    public class SponsoredFollowCampaignState : SummaryBase
    {
    }
}
