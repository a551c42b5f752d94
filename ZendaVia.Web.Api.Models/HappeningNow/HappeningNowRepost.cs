/*
 * Flat set of display strings for a repost: name, link, genre, track name and image source.
 */
namespace ZendaVia.Web.Api.Models.HappeningNow
{
    public class HappeningNowRepost
    {
        public string Name { get; set; }
        public string Href { get; set; }
        public string Genre { get; set; }
        public string TrackName { get; set; }
        public string ImageSrc { get; set; }
    }
}
