/*
 * Source of a repost campaign boost, with no members beyond SummaryBase.
 */
namespace ZendaVia.Web.Api.Models.RepostCampaigns
{
    using ZendaVia.Web.Api.Models.BaseTypes;

    public class BoostSource : SummaryBase
    {
    }
}
