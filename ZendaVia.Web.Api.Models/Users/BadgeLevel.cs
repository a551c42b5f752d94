/*
 * One level of a badge: its badge, an optional threshold, a description, a tier and an image.
 */
namespace ZendaVia.Web.Api.Models.Users
{
    public class BadgeLevel
    {
        public Badge Badge { get; set; }
        public int? ThresholdParameter { get; set; }
        public string Description { get; set; }
        public string Tier { get; set; }
        public string ImageUrl { get; set; }
    }
}
