/*
 * Repost count and reach, reposted and liked counts, and an earnings figure for a day.
 */
namespace ZendaVia.Web.Api.Models.Users
{
    public class UserStatistics
    {
        public int RepostsCount { get; set; }
        public int RepostsReach { get; set; }
        public int RepostedCount { get; set; }
        public int LikedCount { get; set; }
        public int DayEarnings { get; set; }
    }
}
