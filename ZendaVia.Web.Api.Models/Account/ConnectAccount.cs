/*
 * Extends TokenDetails with whether an account exists, whether it is eligible, a reason code, a
 * referral code and a user summary.
 */
using ZendaVia.Web.Api.Models.Users;

namespace ZendaVia.Web.Api.Models.Account
{
    public class ConnectAccount : TokenDetails
    {
        public bool HasAccount { get; set; }

        public bool IsEligible { get; set; }

        public string IneligibleReasonCode { get; set; }

        public string ReferralCode { get; set; }

        public UserSummary UserData { get; set; }
    }
}
