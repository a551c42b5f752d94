namespace ZendaVia.Web.Api.Models.FeedbackCampaigns
{
    using System;
    using System.Collections.Generic;
    using ZendaVia.Web.Api.Models.BaseTypes;

    public class FeedbackCampaignsResults : PagedResultSet<FeedbackCampaign>
    {
        /// <summary>
        /// Gets the popular tags.
        /// </summary>
        /// <value>The popular tags.</value>
        public IEnumerable<String> PopularTags { get; set; }
    }
}
