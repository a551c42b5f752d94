/*
 * Status of a crypto transaction, with no members beyond SummaryBase.
 */
namespace ZendaVia.Web.Api.Models.Purchases
{
    using ZendaVia.Web.Api.Models.BaseTypes;

    public class CryptoTransactionStatus : SummaryBase
    {
    }
}
