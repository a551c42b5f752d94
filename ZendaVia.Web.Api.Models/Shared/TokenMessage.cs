/*
 * Carries a token string together with free-text notes.
 */
namespace ZendaVia.Web.Api.Models.Shared
{
    public class TokenMessage
    {
        public string Token { get; set; }
        public string Notes { get; set; }
    }
}
