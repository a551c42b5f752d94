// In-memory state of the ZendaVia web API stand-in: seeded from seed.json at start, changed only by
// the routes. Routes lock the state while they read or change it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using Microsoft.AspNetCore.Http;
using ZendaVia.Web.Api.Models.Account;
using ZendaVia.Web.Api.Models.Errors;
using ZendaVia.Web.Api.Models.Purchases;
using ZendaVia.Web.Api.Models.RepostCampaigns;
using ZendaVia.Web.Api.Models.RepostRequests;
using ZendaVia.Web.Api.Models.Shared;
using ZendaVia.Web.Api.Models.SponsoredFollowCampaigns;
using ZendaVia.Web.Api.Models.Users;

namespace ZendaViaApi
{
    public class ApiState
    {
        public List<string> Genres { get; set; }
        public List<SubscriptionPlan> Plans { get; set; }
        public List<CurrentUserLegacy> Members { get; set; }
        public List<Track> Tracks { get; set; }
        public List<Playlist> Playlists { get; set; }
        public List<RepostCampaign> Campaigns { get; set; }
        public List<RepostRequest> Requests { get; set; }
        public List<CreditPack> CreditPacks { get; set; }
        public List<SponsoredFollowCampaign> SponsoredFollows { get; set; }

        /// <summary>Who followed which sponsored profile: (member id, sponsored follow id).</summary>
        public HashSet<(int MemberId, int FollowId)> SponsoredFollowers { get; } = new HashSet<(int, int)>();

        /// <summary>Repost request id → the reposter's rating of what they reposted; null when they skipped.</summary>
        public Dictionary<int, int?> Ratings { get; } = new Dictionary<int, int?>();

        /// <summary>Sign-in codes handed to the app's callback, each good once: code → member id.</summary>
        public Dictionary<string, int> SignInCodes { get; } = new Dictionary<string, int>();

        /// <summary>Bearer token → the session it opened.</summary>
        public Dictionary<string, Session> Sessions { get; } = new Dictionary<string, Session>();

        /// <summary>The confirmation e-mails sent: token → member id.</summary>
        public Dictionary<string, int> ConfirmationTokens { get; } = new Dictionary<string, int>();

        /// <summary>Member id → the referral code the member was referred with.</summary>
        public Dictionary<int, string> ReferredBy { get; } = new Dictionary<int, string>();

        /// <summary>Member id → the devices registered for push, one per install.</summary>
        public Dictionary<int, List<DeviceRegistration>> Devices { get; } = new Dictionary<int, List<DeviceRegistration>>();

        /// <summary>The store purchases credited: the store's purchase id → the purchase.</summary>
        public Dictionary<string, IapPurchase> IapPurchases { get; } = new Dictionary<string, IapPurchase>();

        /// <summary>The campaign boosts made, paid or free.</summary>
        public List<RepostCampaignBoost> Boosts { get; } = new List<RepostCampaignBoost>();

        public record Session(int MemberId, DateTime ExpiryTime);

        private static readonly JsonSerializerOptions Json = UseModelNames(new JsonSerializerOptions());

        /// <summary>JSON as the models name it (PascalCase, public fields too), as the app's Newtonsoft writes and reads it.</summary>
        public static JsonSerializerOptions UseModelNames(JsonSerializerOptions options)
        {
            options.PropertyNamingPolicy = null;
            options.PropertyNameCaseInsensitive = true;
            options.IncludeFields = true;
            return options;
        }

        /// <summary>
        /// Reads seed.json. There a member's plan, and a campaign's or request's members, track and
        /// playlist, are given by id alone; they are joined here to the seeded ones.
        /// </summary>
        public static ApiState FromSeed()
        {
            var state = JsonSerializer.Deserialize<ApiState>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")), Json);
            foreach (var member in state.Members)
            {
                member.SubscriptionPlan = state.Plans.First(p => p.id == member.SubscriptionPlan.id);
            }

            foreach (var campaign in state.Campaigns)
            {
                campaign.Submitter = state.Summary(campaign.Submitter.Id);
                campaign.Track = state.Tracks.FirstOrDefault(t => t.Id == campaign.Track?.Id);
                campaign.Playlist = state.Playlists.FirstOrDefault(p => p.Id == campaign.Playlist?.Id);
            }

            foreach (var request in state.Requests)
            {
                request.Submitter = state.Summary(request.Submitter.Id);
                request.Reposter = state.Summary(request.Reposter.Id);
                request.Track = state.Tracks.FirstOrDefault(t => t.Id == request.Track?.Id);
                request.Playlist = state.Playlists.FirstOrDefault(p => p.Id == request.Playlist?.Id);
            }

            foreach (var follow in state.SponsoredFollows)
            {
                follow.Submitter = state.Summary(follow.Submitter.Id);
            }

            return state;
        }

        public CurrentUserLegacy Member(int id) => Members.FirstOrDefault(m => m.Id == id);

        /// <summary>The member whose unexpired bearer token the request carries, or null.</summary>
        public CurrentUserLegacy SignedIn(HttpContext http)
        {
            var header = http.Request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ") && Sessions.TryGetValue(header.Substring(7), out var session) && session.ExpiryTime > DateTime.UtcNow
                ? Member(session.MemberId)
                : null;
        }

        /// <summary>What other members see of a member: a copy, so the answer can't change the state.</summary>
        public UserSummary Summary(int memberId) => Copy<UserSummary>(Member(memberId));

        public static T Copy<T>(object value) => JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value, Json), Json);

        public static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

        /// <summary>An API error as the app reads it: a DetailedException whose code is the status.</summary>
        public static IResult Error(int status, string description)
            => Results.Json(new DetailedException { ErrorCode = status, ErrorDescription = description }, Json, statusCode: status);

        public static IResult NotSignedIn() => Error(StatusCodes.Status401Unauthorized, "Please sign in again.");
    }
}
