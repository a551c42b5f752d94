/*
 * Adds an untyped ExtraData object to the error code and description.
 */
namespace ZendaVia.Web.Api.Models.Errors
{
    public class ExtendedException : DetailedException
    {
        public object ExtraData { get; set; }
    }
}
