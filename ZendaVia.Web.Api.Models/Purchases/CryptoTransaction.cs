/*
 * A crypto transaction's id, confirmed flag and status, linked to its purchase.
 */
namespace ZendaVia.Web.Api.Models.Purchases
{
    public class CryptoTransaction
    {
        public int Id { get; set; }

        public bool Confirmed { get; set; }

        public CryptoTransactionStatus Status { get; set; }

        public Purchase Purchase { get; set; }
    }
}
