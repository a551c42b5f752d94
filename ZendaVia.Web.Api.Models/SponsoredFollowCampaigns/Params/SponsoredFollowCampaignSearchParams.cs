/*
 * Paging, filter and sort options for listing sponsored follow campaigns.
 */
using ZendaVia.Web.Api.Models.BaseTypes.Params;

namespace ZendaVia.Web.Api.Models.SponsoredFollowCampaigns.Params
{
    public class SponsoredFollowCampaignSearchParams : PagedParams
    {
        public SponsoredFollowCampaignFilterEnum Filter { get; set; }
        public DateSortEnum Sort { get; set; }
        public SortDirectionEnum Direction { get; set; }

        /// <summary>
        /// These values act only as defaults (no filter, creation date, newest first); any later
        /// property assignment replaces them.
        /// </summary>
        public SponsoredFollowCampaignSearchParams()
        {
            Filter = SponsoredFollowCampaignFilterEnum.None;
            Sort = DateSortEnum.Created;
            Direction = SortDirectionEnum.Desc;
        }
    }
}
