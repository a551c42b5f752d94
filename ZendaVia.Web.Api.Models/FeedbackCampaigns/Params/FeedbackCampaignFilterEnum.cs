/*
 * Status filters for feedback campaigns; None is the zero value, so an unset filter means None.
 */
using ZendaVia.Web.Api.Models.BaseTypes.Params;

namespace ZendaVia.Web.Api.Models.FeedbackCampaigns.Params
{
    public enum FeedbackCampaignFilterEnum
    {
        None,
        Active,
        ActiveActionRequired,
        ActiveNoActionRequired,
        Paused,
        Finished
    }
}
