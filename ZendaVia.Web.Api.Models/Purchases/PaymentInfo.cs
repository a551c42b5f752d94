namespace ZendaVia.Web.Api.Models.Purchases
{
    using ZendaVia.Web.Api.Models.Shared;

    public class PaymentInfo
    {
        public PaymentProcessorEnum PaymentProcessor { get; set; }

        public string PaymentProcessorMethod { get; set; }

        public string PaymentToken { get; set; }

        public string CouponCode { get; set; }

        /// <summary>
        /// Optional extended fields based on the payment processor we use
        /// </summary>
        public string CountryCode { get; set; }

        public string CardholderName { get; set; }

        public string City { get; set; }

        public string PostalCode { get; set; }

        public string Address { get; set; }

        public string VatNumber { get; set; }

        // server-calculated
        public decimal? CalculatedTaxRate { get; set; }

        public string CalculatedTaxName { get; set; }

        public decimal? CalculatedTaxAmount { get; set; }

        public decimal CalculatedAmount { get; set; }

        public decimal CalculatedTotalAmount { get; set; }

        public bool CalculatedVatNumberValid { get; set; }

        /// <summary>
        ///  Allow subscription to auto start if the selected product is a credit pack with free monthly ongoing credits
        /// </summary>
        public bool AllowSubscription { get; set; }

        public string DeviceData { get; set; }

        public string UtmSource { get; set; }

        public string UtmMedium { get; set; }

        public string UtmCampaign { get; set; }

        public string UtmTerm { get; set; }

        public string UtmContent { get; set; }

        /// <summary>
        /// Only used when purchases are tracked via ga
        /// </summary>
        public string Gclid { get; set; }

        public string RefersionAffiliateId { get; set; }
    }
}
