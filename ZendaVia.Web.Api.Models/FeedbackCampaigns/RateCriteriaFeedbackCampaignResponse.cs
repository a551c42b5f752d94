/*
 * Rates a response by listing the ids of the chosen criteria.
 */
using System.Collections.Generic;

namespace ZendaVia.Web.Api.Models.FeedbackCampaigns
{
    public class RateCriteriaFeedbackCampaignResponse
    {
        public IEnumerable<int> SelectedCriteria { get; set; }
    }
}
