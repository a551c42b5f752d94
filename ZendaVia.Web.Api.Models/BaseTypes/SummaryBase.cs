/*
 * Abstract id, text and description base for CreditTransactionType, ChartType and GenreGroup.
 */
namespace ZendaVia.Web.Api.Models.BaseTypes
{
    public abstract class SummaryBase
    {
        public int id { get; set; }
        public string text { get; set; }
        public string description { get; set; }
    }
}
