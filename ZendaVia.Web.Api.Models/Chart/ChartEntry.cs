/*
 * One chart row linking a user summary and a track with the genre, position, position change, a
 * new-entry flag, an image url and a liked flag.
 */
using ZendaVia.Web.Api.Models.Shared;
using ZendaVia.Web.Api.Models.Users;

namespace ZendaVia.Web.Api.Models.Chart
{
    public class ChartEntry
    {
        public int Id { get; set; }
        public UserSummary User { get; set; }
        public Track Track { get; set; }
        public string Genre { get; set; }
        public int Position { get; set; }
        public int PositionChange { get; set; }
        public bool NewEntry { get; set; }
        public string ImageUrl { get; set; }
        public bool HasLiked { get; set; }
    }
}
