/*
 * Named chart configuration holding title and description text for the chart page and for the
 * artist page.
 */
namespace ZendaVia.Web.Api.Models.Chart
{
    public class ChartConfig
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string PageTitle { get; set; }
        public string PageDescription { get; set; }
        public string ArtistPageTitle { get; set; }
        public string ArtistPageDescription { get; set; }
    }
}
