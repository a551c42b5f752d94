/*
 * Kind of content a repost campaign covers, with All as the zero value.
 */
namespace ZendaVia.Web.Api.Models.RepostCampaigns.Params
{
    public enum RepostCampaignTypeEnum
    {
        All,
        Previews,
        Tracks,
        Playlists,
        Mixes
    }
}
