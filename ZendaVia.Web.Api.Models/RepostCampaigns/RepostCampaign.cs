namespace ZendaVia.Web.Api.Models.RepostCampaigns
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZendaVia.Web.Api.Models.Shared;

    public class RepostCampaign : CampaignBase
    {
        public int MaxStandardCreditSpend { get; set; }

        public int CurrentStandardCreditSpend { get; set; }

        public int StandardCreditSpendLeft { get { return this.MaxStandardCreditSpend - this.CurrentStandardCreditSpend; } }

        public int MaxAcceleratorCreditSpend { get; set; }

        [Obsolete("Use the new CreditAmount structure")]
        public int CommentIncentiveCredits { get; set; }

        public bool EnableIncentivisedCommentRules { get; set; }

        public CreditAmount CreditAmount { get; set; }

        public Int32? MaxReposterFollowers { get; set; }

        public Int32? DayRepostLimit { get; set; }

        public Int32? DayRepostAvgLimit { get; set; }

        public Int32? HourRepostLimit { get; set; }

        public Boolean RequireGenreMatch { get; set; }

        public Boolean RequireUserGenreMatch { get; set; }

        public RepostCampaignState RepostCampaignState { get; set; }

        public bool AlreadyReposted { get; set; }

        public bool FeaturedCampaign { get; set; }        

        // the fields below would ideally/theoretically be entirely 
        // BestByEligibility - derived from backend business logic.
        // under which conditions is someone able to repost this RepostCampaign?
        // there's several things going on under the current approach.
        // 1) builds on that theory.
        // 2) covers requirements with regard to tracking reasons in the event of
        //    of rejection of repost.

        public bool IsEligible { get; set; }

        public string NotEligibleReason { get; set; }

        /// <summary>
        /// repost for a different artist (like/follow).
        /// </summary>
        public bool RepostForDifferentArtist { get; set; }

        public bool HasLiked { get; set; }

        public int RepostCount { get; set; }

        public int LikeCount { get; set; }

        public int CommentCount { get; set; }

        /// <summary>
        /// How many reposters have been asked to follow the submitter.
        /// </summary>
        public int FollowSubmitterCount { get; set; }

        /// <summary>
        /// How many reposters have been asked follow the artist.
        /// </summary>
        public int FollowArtistCount { get; set; }

        public decimal? TargetRatingAverage { get { return this.IsTrack ? this.Track.RatingAverage : this.Playlist.RatingAverage; } }

        public decimal? TargetRatingAdjusted
        {
            get
            {
                return this.IsTrack ? this.Track.RatingAdjusted : this.Playlist.RatingAdjusted;
            }
        }

        /// <summary>
        /// Gets the rating count.
        /// </summary>
        /// <value>
        /// The rating count.
        /// </value>
        public int TargetRatingCount
        {
            get { return this.IsTrack ? this.Track.RatingCount : this.Playlist.RatingCount; }
        }

        public string TargetExternalApiUrl
        {
            get { return this.IsTrack ? $"https://api.soundcloud.com/tracks/{this.TargetExternalId}" : $"https://api.soundcloud.com/playlists/{this.TargetExternalId}"; }
        }

        public bool Boosted => ListTime != Created;

        public IList<TargetTag> TargetTags { get; set; }

        public int BoostsAvailable { get; set; }

        public DateTime? LastBoosted => this.Boosted ? ListTime : (DateTime?)null;
    }
}
