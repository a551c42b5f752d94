/*
 * Paged search parameters for managed campaigns, adding a filter, date sort and direction to
 * PagedParams.
 */
using ZendaVia.Web.Api.Models.BaseTypes.Params;

namespace ZendaVia.Web.Api.Models.ManagedCampaigns.Params
{
    public class ManagedCampaignSearchParams : PagedParams
    {
        public ManagedCampaignFilterEnum Filter { get; set; }

        public DateSortEnum Sort { get; set; }

        public SortDirectionEnum Direction { get; set; }

        /// <summary>
        /// Defaults to no filter and newest created first when a caller sets nothing.
        /// </summary>
        public ManagedCampaignSearchParams()
        {
            this.Filter = ManagedCampaignFilterEnum.None;
            this.Sort = DateSortEnum.Created;
            this.Direction = SortDirectionEnum.Desc;
        }
    }
}
