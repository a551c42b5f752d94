/*
 * Payment details for a credit pack, with nothing beyond PaymentInfo's fields.
 */
namespace ZendaVia.Web.Api.Models.Purchases
{
    using ZendaVia.Web.Api.Models.Shared;

    public class CreditPackPayment : PaymentInfo
    {
    }
}
