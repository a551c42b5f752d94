/*
 * Which processor handles a purchase; Free is listed next to the four named processors.
 */
namespace ZendaVia.Web.Api.Models.Purchases
{
    public enum PaymentProcessorEnum
    {
        Stripe,
        Paypal,
        Free,
        Braintree,
        Coinbase
    }
}
