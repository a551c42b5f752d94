/*
 * An abuse report made of a code and free-text notes.
 */
namespace ZendaVia.Web.Api.Models.Users
{
    public class AbuseReport
    {
        public string Code { get; set; }
        public string Notes { get; set; }
    }
}
