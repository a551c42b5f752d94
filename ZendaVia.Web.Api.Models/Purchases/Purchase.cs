/*
 * Record of one purchase: its SKU, amounts, coupon, state, and processor transaction and
 * authorization references.
 */
namespace ZendaVia.Web.Api.Models.Purchases
{
    using ZendaVia.Web.Api.Models.Shared;

    public class Purchase
    {
        public int Id { get; set; }

        public string Sku { get; set; }

        public decimal AmountPaid { get; set; }

        public decimal TaxAmountPaid { get; set; }

        /// <summary>
        /// TotalAmountPaid is stored separately, not computed here from AmountPaid and
        /// TaxAmountPaid.
        /// </summary>
        public decimal TotalAmountPaid { get; set; }

        public string CouponCode { get; set; }

        public PurchaseState PurchaseState { get; set; }

        public string TransactionId { get; set; }

        public string AuthorizationToken { get; set; }
    }
}
