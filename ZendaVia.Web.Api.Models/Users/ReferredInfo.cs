/*
 * Holds a single referral code string.
 */
namespace ZendaVia.Web.Api.Models.Users
{
    public class ReferredInfo
    {
        public string ReferralCode { get; set; }
    }
}
