/*
 * Two shapes of repost campaign search parameters: a PagedParams subclass whose constructor sets
 * its defaults, and a standalone V2 class with offset and fetch paging set by property
 * initialisers.
 */
namespace ZendaVia.Web.Api.Models.RepostCampaigns.Params
{
    using System;
    using System.Collections.Generic;
    using ZendaVia.Web.Api.Models.BaseTypes.Params;

    public class RepostCampaignSearchParams : PagedParams
    {
        public String Genre { get; set; }

        public RepostCampaignFilterEnum Filter { get; set; }

        public RepostCampaignTypeEnum Type { get; set; }

        public RepostCampaignSortEnum Sort { get; set; }

        public SortDirectionEnum Direction { get; set; }

        public bool OnlyMaxCredits { get; set; }

        /// <summary>
        /// Defaults are no filter, all types, created date descending, no max-credit restriction,
        /// tags included and tag aggregation off.
        /// </summary>
        public RepostCampaignSearchParams()
        {
            this.Filter = RepostCampaignFilterEnum.None;
            this.Type = RepostCampaignTypeEnum.All;
            this.Sort = RepostCampaignSortEnum.Created;
            this.Direction = SortDirectionEnum.Desc;
            this.OnlyMaxCredits = false;
            this.IncludeTags = true;
            this.IncludeTagsAggregation = false;
        }

        public bool IncludeTags { get; set; }

        /// <summary>
        /// only used for testing
        /// </summary>
        public bool IncludeTagsAggregation { get; set; }
    }

    /// <summary>
    /// Unlike the first class, this one does not derive from PagedParams. Its Genres and Tags
    /// collections start null, and Type and Sort take their enums' default values.
    /// </summary>
    public class RepostCampaignSearchParamsV2
    {
        public int Offset { get; set; } = 0;

        public int Fetch { get; set; } = 20;

        /// <summary>
        /// Defaults to active campaigns, where the first class defaults to no filter.
        /// </summary>
        public RepostCampaignFilterEnum Filter { get; set; } = RepostCampaignFilterEnum.Active;

        public ICollection<string> Genres { get; set; }

        public ICollection<string> Tags { get; set; }

        public bool Recommended { get; set; } = false;

        public RepostCampaignTypeEnum Type { get; set; }

        public RepostCampaignSortEnum Sort { get; set; }

        public SortDirectionEnum Direction { get; set; } = SortDirectionEnum.Desc;

        public bool ProOnly { get; set; } = false;
    }
}
