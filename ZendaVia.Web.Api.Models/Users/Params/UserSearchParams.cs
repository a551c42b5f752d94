/*
 * Paging options for listing users, filtering by name, a single genre, a credit cost range,
 * response rate, and an external track or playlist id.
 */
using ZendaVia.Web.Api.Models.BaseTypes.Params;

namespace ZendaVia.Web.Api.Models.Users.Params
{
    public class UserSearchParams : PagedParams
    {
        public string Name { get; set; }
        public string Genre { get; set; }
        public int? MinCost { get; set; }
        public int? MaxCost { get; set; }
        public int? ExcludeRespondedExternalTrackId { get; set; }
        public int? ExcludeRespondedExternalPlaylistId { get; set; }
        public bool OnlyGoodResponseRate { get; set; }
        public UserFilterEnum Filter { get; set; }
        public UserSortEnum Sort { get; set; }
        public SortDirectionEnum Direction { get; set; }

        /// <summary>
        /// These run before any object-initializer setters, so callers override only what they set:
        /// accepting-submissions filter, recommended sort, descending order.
        /// </summary>
        public UserSearchParams()
        {
            Filter = UserFilterEnum.AcceptingSubmissions;
            Sort = UserSortEnum.Recommended;
            Direction = SortDirectionEnum.Desc;
        }
    }
}
