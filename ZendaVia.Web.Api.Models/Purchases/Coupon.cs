/*
 * Wraps a single coupon code string, in a class of its own.
 */
namespace ZendaVia.Web.Api.Models.Purchases
{
    public class Coupon
    {
        public string Code { get; set; }
    }
}
