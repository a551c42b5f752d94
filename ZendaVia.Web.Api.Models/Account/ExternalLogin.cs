/*
 * Adds Code and State strings to every LogOnModel field.
 */
namespace ZendaVia.Web.Api.Models.Account
{
    public class ExternalLogin : LogOnModel
    {
        public string Code { get; set; }

        public string State { get; set; }
    }
}
