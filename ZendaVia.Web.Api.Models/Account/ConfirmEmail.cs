/*
 * Carries a marketing opt-in flag along with everything inherited from TokenMessage.
 */
using ZendaVia.Web.Api.Models.Shared;

namespace ZendaVia.Web.Api.Models.Account
{
    public class ConfirmEmail : TokenMessage
    {
        public bool MarketingOptIn { get; set; }
    }
}
