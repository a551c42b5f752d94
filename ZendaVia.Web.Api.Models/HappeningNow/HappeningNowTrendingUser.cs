/*
 * Display data for a trending user, like the repost types except that a follower count replaces
 * the track name.
 */
namespace ZendaVia.Web.Api.Models.HappeningNow
{
    public class HappeningNowTrendingUser
    {
        public string Name { get; set; }
        public string Href { get; set; }
        public string Genre { get; set; }
        public int Followers { get; set; }
        public string ImageSrc { get; set; }
    }
}
