/*
 * Credit transaction type carrying only SummaryBase's id, text and description.
 */
using ZendaVia.Web.Api.Models.BaseTypes;

namespace ZendaVia.Web.Api.Models.Account
{
    public class CreditTransactionType : SummaryBase
    {
    }
}
