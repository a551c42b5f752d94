/*
 * Describes a repost request in full: the submitter and reposter, a track or playlist target, the
 * parent campaign summary, credits, the reposter's follow, like and comment actions, timestamps
 * and state. The Target properties hide whether the target is a track or a playlist by reading
 * from whichever one is set. Their choice rests on Track being non-null, so when both are present
 * the track wins. When neither is present, each Target getter throws a NullReferenceException.
 */
namespace ZendaVia.Web.Api.Models.RepostRequests
{
    using System;
    using Api.Models.RepostCampaigns;
    using ZendaVia.Web.Api.Models.Shared;
    using ZendaVia.Web.Api.Models.Users;

    /// <summary>
    /// All the information relating to a request by an artist to repost a track.
    /// This includes information on the repost campaign, the submitter, the reposter and the campaign state.
    /// </summary>
    public class RepostRequest
    {
        public int Id { get; set; }

        public UserSummary Submitter { get; set; }

        public UserSummary Reposter { get; set; }

        public Track Track { get; set; }

        public Playlist Playlist { get; set; }

        public RepostCampaignSummary RepostCampaign { get; set; }

        public int ReposterFollowers { get; set; }

        [Obsolete("Use the new CreditAmount structure")]
        public int StandardCreditsUsed { get; set; }

        [Obsolete("Use the new CreditAmount structure")]
        public int CommentIncentiveCredits { get; set; }

        /// <summary>
        /// CreditAmount takes the place of the two obsolete integer fields above, as their
        /// attributes direct.
        /// </summary>
        public CreditAmount CreditAmount { get; set; }

        public string SubmitterMessage { get; set; }

        public string RejectedReason { get; set; }

        public bool FollowedReposter { get; set; }

        public bool FollowedSubmitter { get; set; }

        public bool FollowedArtist { get; set; }

        public bool TrackLike { get; set; }

        public string TrackComment { get; set; }
        
        public bool TrackCommentStarred { get; set; }
        
        public DateTime Created { get; set; }

        public DateTime LastModified { get; set; }

        public DateTime ExpiryTime { get; set; }

        /// <summary>
        /// RepostExpiryTime is nullable while ExpiryTime is not, so the repost deadline can be
        /// absent.
        /// </summary>
        public DateTime? RepostExpiryTime { get; set; }

        public bool RepostForDifferentArtist { get; set; }

        public bool ReportedForAbuse { get; set; }

        public RepostRequestState RepostRequestState { get; set; }

        /// <summary>
        /// IsTrack and IsPlaylist test the objects themselves, not ids as NewRepostRequest does, so
        /// both can be true at once.
        /// </summary>
        public bool IsTrack { get { return this.Track != null; } }

        public bool IsPlaylist { get { return this.Playlist != null; } }

        /// <summary>
        /// For example, with Track set this returns Track.Name, and with only Playlist set it
        /// returns Playlist.Name.
        /// </summary>
        public string TargetName { get { return this.IsTrack ? this.Track.Name : this.Playlist.Name; } }

        public string TargetGenre { get { return this.IsTrack ? this.Track.Genre : this.Playlist.Genre; } }

        public string TargetImageUrl { get { return this.IsTrack ? this.Track.ImageUrl : this.Playlist.ImageUrl; } }

        public string TargetImageUrlFull
        {
            get
            {
                return this.IsTrack ? this.Track.ImageUrlFull : this.Playlist.ImageUrlFull;
            }
            
        }

        /// <summary>
        /// TargetExternalId and TargetExternalUserId are plain ints, so they never report a missing
        /// value. The rating getters below pass nullable decimals through unchanged.
        /// </summary>
        public int TargetExternalId { get { return this.IsTrack ? this.Track.ExternalId : this.Playlist.ExternalId; } }

        public int TargetExternalUserId { get { return this.IsTrack ? this.Track.ExternalUserId : this.Playlist.ExternalUserId; } }

        public string TargetExternalUserName { get { return this.IsTrack ? this.Track.ExternalUserName : this.Playlist.ExternalUserName; } }

        public decimal? TargetRatingAverage { get { return this.IsTrack ? this.Track.RatingAverage : this.Playlist.RatingAverage; } }

        public decimal? TargetRatingAdjusted
        {
            get
            {
                return this.IsTrack ? this.Track.RatingAdjusted : this.Playlist.RatingAdjusted;
            }
        }

        public int TargetRatingCount
        {
            get { return this.IsTrack ? this.Track.RatingCount : this.Playlist.RatingCount; }
        }

        /// <summary>
        /// Takes the URL from the target's own ApiUrl, unlike RepostCampaign, which builds it from
        /// the external id.
        /// </summary>
        public string TargetExternalApiUrl
        {
            get { return this.IsTrack ? this.Track.ApiUrl : this.Playlist.ApiUrl; }
        }


        public string RepostActionBy { get; set; }
    }
}
