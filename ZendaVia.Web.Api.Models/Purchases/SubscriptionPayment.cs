/*
 * Payment details for a subscription, adding the chosen plan id to PaymentInfo.
 */
namespace ZendaVia.Web.Api.Models.Purchases
{
    using ZendaVia.Web.Api.Models.Shared;

    public class SubscriptionPayment : PaymentInfo
    {
        public int PlanId { get; set; }
    }
}
