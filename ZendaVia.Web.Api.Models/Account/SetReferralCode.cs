/*
 * Carries the one referral code to set.
 */
namespace ZendaVia.Web.Api.Models.Account
{
    public class SetReferralCode
    {
        public string ReferralCode { get; set; }
    }
}
