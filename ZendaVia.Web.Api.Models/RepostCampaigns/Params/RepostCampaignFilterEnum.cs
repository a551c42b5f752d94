/*
 * Status filters for repost campaigns; NotFinished is a value of its own, separate from Active.
 */
namespace ZendaVia.Web.Api.Models.RepostCampaigns.Params
{
    public enum RepostCampaignFilterEnum
    {
        None,
        Active,
        Stopped,
        Finished,
        NotFinished
    }
}
