/*
 * Lower and upper integer cost bounds, with no ordering enforced between them.
 */
namespace ZendaVia.Web.Api.Models.Shared
{
    public class MinMaxCost
    {
        public int MinCost { get; set; }
        public int MaxCost { get; set; }
    }
}
