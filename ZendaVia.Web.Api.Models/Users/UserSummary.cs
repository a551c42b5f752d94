/*
 * The compact form of a user, used as the Submitter in CampaignBase and SponsoredFollowCampaign
 * and as the base of User. It carries identity, permalink and avatar links, genres, social
 * handles, follower and track counts, credit cost, reputation, and favourite, blacklist and push
 * flags.
 */
using System;

namespace ZendaVia.Web.Api.Models.Users
{
    public class UserSummary
    {
        public int Id { get; set; }
        public int ExternalId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// User.Url builds its path from Permalink, so an empty or null Permalink gives the bare
        /// "/users/" path.
        /// </summary>
        public string Permalink { get; set; }
        public string PermalinkUrl { get; set; }
        public string AvatarUrl { get; set; }
        public string AvatarUrlFull { get; set; }
        public string[] Genres { get; set; }
        public string FacebookHandle { get; set; }
        public string TwitterHandle { get; set; }
        public string InstagramHandle { get; set; }
        public string YouTubeHandle { get; set; }
        public string SpotifyHandle { get; set; }
        public string TikTokHandle { get; set; }
        public DateTime? Created { get; set; }
        public int Followers { get; set; }
        public int PublicTracks { get; set; }
        public int StandardCreditCost { get; set; }
        public int ReputationScore { get; set; }
        public bool AcceptingSubmissions { get; set; }
        public bool DirectRequestGenreMatching { get; set; }
        public bool Favourited { get; set; }
        public bool Blacklisted { get; set; }
        public bool PushEnabled { get; set; }
        public SubscriptionPlanSummary ProPlan { get; set; }
    }
}
