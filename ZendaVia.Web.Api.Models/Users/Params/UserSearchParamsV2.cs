/*
 * Second form of the user search options: a collection of genres and a combined NameOrGenre term
 * sit beside Name in place of a single Genre, and defaults come from property initializers rather
 * than a constructor.
 */
using ZendaVia.Web.Api.Models.BaseTypes.Params;
using System.Collections.Generic;

namespace ZendaVia.Web.Api.Models.Users.Params
{
    public class UserSearchParamsV2 : PagedParams
    {
        public string Name { get; set; }
        public string NameOrGenre { get; set; }
        public int? MinCost { get; set; }
        public int? MaxCost { get; set; }
        public int? ExcludeRespondedExternalTrackId { get; set; }
        public int? ExcludeRespondedExternalPlaylistId { get; set; }
        public bool OnlyGoodResponseRate { get; set; }
        /// <summary>
        /// Genres starts as an empty list, so callers can add to it without a null check unless it
        /// is later assigned null.
        /// </summary>
        public ICollection<string> Genres { get; set; } = new List<string>();
        public UserFilterEnum Filter { get; set; } = UserFilterEnum.AcceptingSubmissions;
        public UserSortEnum Sort { get; set; } = UserSortEnum.Recommended;
        public SortDirectionEnum Direction { get; set; } = SortDirectionEnum.Desc;
    }
}
