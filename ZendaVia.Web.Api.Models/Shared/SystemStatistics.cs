/*
 * Reach and repost totals for the last 24 hours, each paired with a decimal change figure.
 */
namespace ZendaVia.Web.Api.Models.Shared
{
    public class SystemStatistics
    {
        public long Reach24h { get; set; }
        public decimal ReachChange24h { get; set; }
        public int Reposts24h { get; set; }
        public decimal RepostsChange24h { get; set; }
    }
}
