using System.Globalization;
using ZendaVia.Web.Api.Models.Purchases;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>A credit pack on sale in the shop.</summary>
    public class CreditPackItemViewModel
    {
        /// <summary>About how many followers a credit reaches: members price a repost by their following.</summary>
        private const int FollowersPerCredit = 400;

        public CreditPackItemViewModel(CreditPack creditPack)
        {
            CreditPack = creditPack;
        }

        public CreditPack CreditPack { get; }

        public string CreditsText => string.Format(CultureInfo.InvariantCulture, "{0:N0} Credits", CreditPack.Credits);

        public string ReachText => string.Format(CultureInfo.InvariantCulture, "{0:N0} followers", CreditPack.Credits * FollowersPerCredit);

        public string CreditsPriceText => string.Format(CultureInfo.InvariantCulture, "${0:0.00}", CreditPack.ActualCost);
    }
}
