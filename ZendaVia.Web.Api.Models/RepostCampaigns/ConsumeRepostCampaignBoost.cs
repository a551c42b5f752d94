/*
 * Carries only the id of a repost campaign, in a class of its own.
 */
namespace ZendaVia.Web.Api.Models.RepostCampaigns
{
    public class ConsumeRepostCampaignBoost
    {
        public int RepostCampaignId { get; set; }
    }
}
