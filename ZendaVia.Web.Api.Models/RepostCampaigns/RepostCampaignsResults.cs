namespace ZendaVia.Web.Api.Models.RepostCampaigns
{
    using System;
    using System.Collections.Generic;
    using ZendaVia.Web.Api.Models.BaseTypes;

    public class RepostCampaignsResults : PagedResultSet<RepostCampaign>
    {
        /// <summary>
        /// Gets the popular tags.
        /// </summary>
        /// <value>The popular tags.</value>
        public IEnumerable<String> PopularTags { get; set; }
    }
}
