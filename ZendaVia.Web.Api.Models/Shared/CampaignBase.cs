/*
 * Shared base for a campaign that promotes either a track or a playlist, holding the submitter,
 * timing fields and whichever target is set. Each Target property reads the same field from Track
 * when Track is set and from Playlist otherwise, so callers can use one set of names for both
 * kinds.
 */
using System;
using ZendaVia.Web.Api.Models.Users;

namespace ZendaVia.Web.Api.Models.Shared
{
    public abstract class CampaignBase
    {
        public int Id { get; set; }

        public UserSummary Submitter { get; set; }

        public Track Track { get; set; }

        public Playlist Playlist { get; set; }

        public DateTime ListTime { get; set; }
        public DateTime Created { get; set; }
        public DateTime LastModified { get; set; }
        public DateTime ExpiryTime { get; set; }

        public bool IsTrack => Track != null;
        public bool IsPlaylist => Playlist != null;

        /// <summary>
        /// Track takes priority: if both are set, Playlist is ignored, and if neither is set each
        /// Target property throws a NullReferenceException.
        /// </summary>
        public string TargetName => !IsTrack ? Playlist.Name : Track.Name;
        public string TargetGenre => !IsTrack ? Playlist.Genre : Track.Genre;
        public string TargetImageUrl => !IsTrack ? Playlist.ImageUrl : Track.ImageUrl;
        public string TargetImageUrlFull => !IsTrack ? Playlist.ImageUrlFull : Track.ImageUrlFull;
        public int TargetExternalId => !IsTrack ? Playlist.ExternalId : Track.ExternalId;
        public int TargetExternalUserId => !IsTrack ? Playlist.ExternalUserId : Track.ExternalUserId;
        public string TargetExternalUserName => !IsTrack ? Playlist.ExternalUserName : Track.ExternalUserName;
    }
}
