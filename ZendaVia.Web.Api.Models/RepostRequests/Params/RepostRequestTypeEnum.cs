/*
 * Source of a repost request: direct, campaign, managed campaign, or All.
 */
namespace ZendaVia.Web.Api.Models.RepostRequests.Params
{
    public enum RepostRequestTypeEnum
    {
        All,
        Direct,
        Campaign,
        ManagedCampaign
    }
}
