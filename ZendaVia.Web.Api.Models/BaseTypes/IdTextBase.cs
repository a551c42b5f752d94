/*
 * Id and text pair with a string id; unlike SummaryBase, it is not abstract.
 */
namespace ZendaVia.Web.Api.Models.BaseTypes
{
    public class IdTextBase
    {
        public string id { get; set; }
        public string text { get; set; }
    }
}
