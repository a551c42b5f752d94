/*
 * Sort keys for repost campaigns: created, last modified or rating.
 */
namespace ZendaVia.Web.Api.Models.RepostCampaigns.Params
{
    public enum RepostCampaignSortEnum
    {
        Created,
        LastModified,
        Rating
    }
}
