/*
 * Read-only custom limits for a repost campaign; a null number means that limit is not set, and
 * two flags require genre matches.
 */
namespace ZendaVia.Web.Api.Models.RepostCampaigns
{
    public interface IRepostCampaignCustomRules
    {
        int? MaxReposterFollowers { get; }
        int? DayRepostLimit { get; }
        int? DayRepostAvgLimit { get; }
        int? HourRepostLimit { get; }
        bool RequireGenreMatch { get; }
        bool RequireUserGenreMatch { get; }
    }
}
