/*
 * Carries one Qat string for logging on with it.
 */
namespace ZendaVia.Web.Api.Models.Account
{
    public class QuickAccessTokenLogin
    {
        public string Qat { get; set; }
    }
}
