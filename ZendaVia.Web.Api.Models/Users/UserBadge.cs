/*
 * A user's progress on one badge: its category, the badge, the current and next levels, and the
 * percentage toward the next level.
 */
namespace ZendaVia.Web.Api.Models.Users
{
    public class UserBadge
    {
        public int Id { get; set; }
        public BadgeCategory BadgeCategory { get; set; }
        public Badge Badge { get; set; }
        public BadgeLevel CurrentBadgeLevel { get; set; }
        public BadgeLevel NextBadgeLevel { get; set; }
        public int ProgressPercentage { get; set; }
    }
}
