/*
 * Error payload with a numeric code and a description, held as public fields.
 */
namespace ZendaVia.Web.Api.Models.Errors
{
    public class DetailedException
    {
        public int         ErrorCode;
        public string ErrorDescription;
    }
}
