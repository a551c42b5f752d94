/*
 * Summary item for a group of genres, listed in Genres.
 */
using ZendaVia.Web.Api.Models.BaseTypes;

namespace ZendaVia.Web.Api.Models.Chart
{
    public class GenreGroup : SummaryBase
    {
        public string[] Genres { get; set; }
    }
}
