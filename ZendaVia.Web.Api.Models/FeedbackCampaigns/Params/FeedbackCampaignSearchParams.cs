/*
 * Paged campaign search that takes comma-separated genre and tag strings, plus a status filter, a
 * date sort key and a direction.
 */
using ZendaVia.Web.Api.Models.BaseTypes.Params;
using System;

namespace ZendaVia.Web.Api.Models.FeedbackCampaigns.Params
{
    public class FeedbackCampaignSearchParams : PagedParams
    {
        public string Genres { get; set; }
        public string Tags { get; set; }

        /// <summary>
        /// Splits on commas without trimming, so "rock, pop" gives "rock" and " pop"; null gives an
        /// empty array, while an empty string gives one empty entry.
        /// </summary>
        public string[] GenresParsed => Genres?.Split(',') ?? new string[0];
        public string[] TagsParsed => Tags?.Split(',') ?? new string[0];
        
        public FeedbackCampaignFilterEnum Filter { get; set; }
        public DateSortEnum Sort { get; set; }
        public SortDirectionEnum Direction { get; set; }

        /// <summary>
        /// The base constructor sets offset 0 and 20 items; the defaults here are no filter and
        /// newest created first.
        /// </summary>
        public FeedbackCampaignSearchParams() : base()
        {
            Filter = FeedbackCampaignFilterEnum.None;
            Sort = DateSortEnum.Created;
            Direction = SortDirectionEnum.Desc;
        }
    }
}
