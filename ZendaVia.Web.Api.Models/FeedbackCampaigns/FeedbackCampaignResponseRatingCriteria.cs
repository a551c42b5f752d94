/*
 * Holds achieved and total criteria counts. It is marked obsolete as an error, so any use fails to
 * compile.
 */
namespace ZendaVia.Web.Api.Models.FeedbackCampaigns
{
    using System;

    [Obsolete("Not used in current implementation", true)]
    public class FeedbackCampaignResponseRatingCriteria
    {
        public int AchievedCount { get; set; }

        public int TotalCount { get; set; }
    }
}
