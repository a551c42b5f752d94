/*
 * A credit pack together with the purchase record for it.
 */
namespace ZendaVia.Web.Api.Models.Purchases
{
    using ZendaVia.Web.Api.Models.Users;

    public class CreditPurchase : CreditPack
    {
        public Purchase Purchase { get; set; }
    }
}
