/*
 * Paged chart search filtered by chart type and genre group, both given as strings.
 */
using ZendaVia.Web.Api.Models.BaseTypes.Params;

namespace ZendaVia.Web.Api.Models.Chart.Params
{
    public class ChartSearchParams : PagedParams
    {
        public string ChartType { get; set; }
        public string GenreGroup { get; set; }
    }
}
