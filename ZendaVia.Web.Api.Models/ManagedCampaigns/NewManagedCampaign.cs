/*
 * Creation request for a managed campaign: the PaymentInfo fields plus track ids, plan id, genres
 * and message.
 */
namespace ZendaVia.Web.Api.Models.ManagedCampaigns
{
    using System;
    using System.Linq;
    using ZendaVia.Web.Api.Models.Purchases;
    using ZendaVia.Web.Api.Models.Shared;

    public class NewManagedCampaign : PaymentInfo
    {
        public Int32? InternalTrackId { get; set; }

        public Int32? ExternalTrackId { get; set; }

        public Int32 ManagedCampaignPlanId { get; set; }

        public string PrimaryGenre { get; set; }

        public string[] SecondaryGenres { get; set; }

        /// <summary>
        /// Lists the primary genre first, then the secondaries without duplicates, treating null
        /// secondaries as empty. For example, rock with pop and rock gives rock, pop.
        /// </summary>
        public string[] Genres => new[] { PrimaryGenre }.Concat(this.SecondaryGenres ?? Enumerable.Empty<string>()).Distinct().ToArray();

        public String SubmitterMessage { get; set; }

        public Boolean Anonymized { get; set; }
    }
}
