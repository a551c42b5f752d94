/*
 * Holds the one email address sent in an email update.
 */
namespace ZendaVia.Web.Api.Models.Account
{
    public class EmailUpdate
    {
        public string Email { get; set; }
    }
}
