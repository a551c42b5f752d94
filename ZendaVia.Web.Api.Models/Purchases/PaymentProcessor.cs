/*
 * A payment processor entry, carrying only the fields of SummaryBase.
 */
namespace ZendaVia.Web.Api.Models.Purchases
{
    using ZendaVia.Web.Api.Models.BaseTypes;
    using ZendaVia.Web.Api.Models.Shared;

    public class PaymentProcessor : SummaryBase
    {
    }
}
