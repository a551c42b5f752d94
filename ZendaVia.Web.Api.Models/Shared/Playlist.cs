/*
 * Playlist data as the API exposes it: a local Id beside external ids, display fields, genre and
 * embed flags, rating figures and availability. ApiUrl is rebuilt from ExternalId on every read,
 * so it follows any change to ExternalId. CampaignBase reads Name, Genre, the image URLs and the
 * external ids from here when a campaign has no Track.
 */
using System;
using ZendaVia.Web.Api.Models.Users;

namespace ZendaVia.Web.Api.Models.Shared
{
    public class Playlist
    {
        public int Id { get; set; }

        public int ExternalId { get; set; }

        public int ExternalUserId { get; set; }

        public string ExternalUserName { get; set; }

        public string Name { get; set; }

        public string Genre { get; set; }

        public string ImageUrl { get; set; }

        public string ImageUrlFull { get; set; }

        public string ApiUrl => $"https://api.soundcloud.com/playlists/{ExternalId}";

        public string PermalinkUrl { get; set; }

        public DateTime Created { get; set; }

        public bool GoodGenre { get; set; }

        public bool Embeddable { get; set; }

        public decimal? RatingAverage { get; set; }
        public decimal? RatingAdjusted { get; set; }
        public int RatingCount { get; set; }

        [Obsolete("Use Unavailable")]
        public bool ReposterPendingOrResponded { get; set; }

        [Obsolete("Use Unavailable")]
        public bool ReposterWrongGenre { get; set; }

        public bool Unavailable { get; set; }

        public UnavailableReasonEnum UnavailableReason { get; set; }
    }
}
