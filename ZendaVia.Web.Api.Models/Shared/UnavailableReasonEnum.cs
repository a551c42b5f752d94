/*
 * Why an item is unavailable: pending, declined, already reposted or wrong genre.
 */
namespace ZendaVia.Web.Api.Models.Shared
{
    public enum UnavailableReasonEnum
    {
        Pending,
        Declined,
        Reposted,
        WrongGenre
    }
}
