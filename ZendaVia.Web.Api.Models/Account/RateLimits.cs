/*
 * Four flags, one for each action: following, liking, commenting and reposting.
 */
namespace ZendaVia.Web.Api.Models.Account
{
    public class RateLimits
    {
        public bool Following { get; set; }
        public bool Liking { get; set; }
        public bool Commenting { get; set; }
        public bool Reposting { get; set; }
    }
}
