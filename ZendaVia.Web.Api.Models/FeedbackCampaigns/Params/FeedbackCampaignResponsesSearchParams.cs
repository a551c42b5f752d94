/*
 * Paging and sort options for a campaign's responses; this class does not extend PagedParams and
 * declares its own Offset and Fetch.
 */
using ZendaVia.Web.Api.Models.BaseTypes.Params;

namespace ZendaVia.Web.Api.Models.FeedbackCampaigns.Params
{
    public class FeedbackCampaignResponsesSearchParams
    {
        public int Offset { get; set; }
        public int Fetch { get; set; }
        public FeedbackCampaignResponseSortEnum Sort { get; set; }
        public SortDirectionEnum Direction { get; set; }

        /// <summary>
        /// By default it returns 200 items from offset 0, newest created first.
        /// </summary>
        public FeedbackCampaignResponsesSearchParams()
        {
            Offset = 0;
            Fetch = 200;
            Sort = FeedbackCampaignResponseSortEnum.Created;
            Direction = SortDirectionEnum.Desc;
        }
    }
}
