/*
 * Creation request for a repost campaign targeting either a track or a playlist, with credit caps,
 * comment incentive settings, and optional per-repost limits and genre requirements.
 */
namespace ZendaVia.Web.Api.Models.RepostCampaigns
{
    using System;
    using Api.Models.RepostCampaigns;
    using ZendaVia.Web.Api.Models.Shared;

    public class NewRepostCampaign : IRepostCampaignCustomRules
    {
        public Int32? ExternalTrackId { get; set; }

        public Int32? ExternalPlaylistId { get; set; }

        public Int32 MaxStandardCreditSpend { get; set; }

        public Int32 MaxAcceleratorCreditSpend { get; set; }

        public Int32? CommentIncentiveCredits { get; set; }

        public Boolean? EnableIncentivisedCommentRules { get; set; }
        

        // Per-repost Campaign rules
        public Int32? MaxReposterFollowers { get; set; }

        public Int32? DayRepostLimit { get; set; }

        public Int32? DayRepostAvgLimit { get; set; }

        public Int32? HourRepostLimit { get; set; }

        public Boolean RequireGenreMatch { get; set; }

        public Boolean RequireUserGenreMatch { get; set; }

        public Boolean IsTrack 
        { 
            get
            {
                // True when a track id is set or when no playlist id is set, so a request with
                // neither id counts as a track. With both ids set, IsTrack and IsPlaylist are both
                // true.
                return this.ExternalTrackId.HasValue || !this.ExternalPlaylistId.HasValue;
            }
        }

        public Boolean IsPlaylist { get { return this.ExternalPlaylistId.HasValue; } }
    }
}
