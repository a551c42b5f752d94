/*
 * Credit payment figures, where Net is ActualGross minus Fee, so 100 and 15 give 85.
 */
namespace ZendaVia.Web.Api.Models.Purchases
{
    public class CreditPayment
    {
        public int ExpectedGross { get; set; }

        public int ActualGross { get; set; }

        public int Fee { get; set; }

        public int Net => ActualGross - Fee;
    }
}
