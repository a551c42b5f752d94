/*
 * Sort keys for campaign responses: created, last modified or rating.
 */
using ZendaVia.Web.Api.Models.BaseTypes.Params;

namespace ZendaVia.Web.Api.Models.FeedbackCampaigns.Params
{
    public enum FeedbackCampaignResponseSortEnum
    {
        Created,
        LastModified,
        Rating
    }
}
