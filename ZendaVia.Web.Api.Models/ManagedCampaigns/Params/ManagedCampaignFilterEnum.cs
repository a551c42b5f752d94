/*
 * Status filters for managed campaigns; None is the zero value and the default when unset.
 */
namespace ZendaVia.Web.Api.Models.ManagedCampaigns.Params
{
    public enum ManagedCampaignFilterEnum
    {
        None,
        Active,
        Finished,
        Rejected,
        Submitted,
        Approved,
        Pending
    }
}
