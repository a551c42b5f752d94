/*
 * Log-on credentials plus attribution data: a referral code, the five Utm campaign parameters,
 * Gclid and an affiliate id.
 */
namespace ZendaVia.Web.Api.Models.Account
{
    public class LogOnModel
    {
        public string Email { get; set; }
        public string Password { get; set; }

        public string ReferralCode { get; set; }
        public string UtmSource { get; set; }
        public string UtmMedium { get; set; }
        public string UtmCampaign { get; set; }
        public string UtmContent { get; set; }
        public string UtmTerm { get; set; }
        public string Gclid { get; set; }
        public string RefersionAffiliateId { get; set; }
    }
}
