/*
 * Request body for creating a sponsored follow campaign, adding profile, plan and genres to the
 * payment details.
 */
using ZendaVia.Web.Api.Models.Purchases;
using System.Linq;

namespace ZendaVia.Web.Api.Models.SponsoredFollowCampaigns
{
    public class NewSponsoredFollowCampaign : PaymentInfo
    {
        public string ExternalProfileUrl { get; set; }

        public int PlanId { get; set; }

        public string PrimaryGenre { get; set; }
        public string[] SecondaryGenres { get; set; }

        /// <summary>
        /// Primary genre first, then secondaries, with duplicates dropped by case-sensitive
        /// comparison; primary "rock" with ["pop","rock"] yields ["rock","pop"], and null
        /// secondaries yield just the primary.
        /// </summary>
        public string[] Genres => new[] { PrimaryGenre }.Concat(SecondaryGenres ?? new string[0]).Distinct().ToArray();
    }
}
