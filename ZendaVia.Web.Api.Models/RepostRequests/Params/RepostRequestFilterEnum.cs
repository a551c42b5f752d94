/*
 * Filters for listing repost requests; the values are implicit and positional, so inserting or
 * reordering an entry renumbers every entry after it.
 */
using ZendaVia.Web.Api.Models.RepostCampaigns;
using ZendaVia.Web.Api.Models.RepostCampaigns.Params;

namespace ZendaVia.Web.Api.Models.RepostRequests.Params
{
    public enum RepostRequestFilterEnum
    {
        None, // default
        Pending,
        PendingPro,
        PendingFree,
        Reposted,
        HasReposted,
        All,
        HaveResponded,
        PendingOrResponded,
        HasPerformedRepost

    }
}
