/*
 * Request asking for a repost of a track or playlist, with optional incentive credits, a follow
 * flag and a message.
 */
namespace ZendaVia.Web.Api.Models.RepostRequests
{
    using System;
    using ZendaVia.Web.Api.Models.Users;

    public class NewRepostRequest
    {
        public Int32? ExternalTrackId { get; set; }

        public Int32? ExternalPlaylistId { get; set; }

        /// <summary>
        /// Unlike NewRepostCampaign, a request with neither id is neither a track nor a playlist.
        /// </summary>
        public Boolean IsTrack { get { return this.ExternalTrackId.HasValue; } }

        public Boolean IsPlaylist { get { return this.ExternalPlaylistId.HasValue; } }

        public Int32? CommentIncentiveCredits { get; set; }

        public Boolean FollowReposter { get; set; }

        public String SubmitterMessage { get; set; }
    }
}
