// Account routes of the ZendaVia web API stand-in: sign-in with SoundCloud (SoundCloud's own authorize
// page included, as a plain stand-in that signs the member in at once), the current member, device
// registration for push, the e-mail address and its confirmation, the referral code, genres, the
// member's settings (direct requests, e-mail and push options), and the member's tracks and playlists.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using ZendaVia.Web.Api.Models.Account;
using ZendaVia.Web.Api.Models.BaseTypes;
using ZendaVia.Web.Api.Models.RepostRequests;
using ZendaVia.Web.Api.Models.Shared;
using ZendaVia.Web.Api.Models.Users;

namespace ZendaViaApi
{
    public static class AccountRoutes
    {
        public static void MapAccountRoutes(this WebApplication app)
        {
            // SoundCloud's authorize page: sends the browser back to the app's callback with a code
            // for the member asked for (the first seeded one by default).
            app.MapGet("/connect/soundcloud", (string redirect_uri, string state, int? member, ApiState s) =>
            {
                // The member query value picks the account to sign in; SoundCloud's page has no
                // such value and signs in whoever logs in there.
                var user = member == null ? s.Members[0] : s.Member(member.Value);
                if (user == null)
                {
                    return ApiState.Error(StatusCodes.Status404NotFound, "No such SoundCloud account.");
                }

                var code = ApiState.NewToken();
                lock (s)
                {
                    s.SignInCodes[code] = user.Id;
                }

                // client_id is not read and redirect_uri is not matched against a registered app,
                // both of which SoundCloud checks before it redirects.
                var callback = QueryHelpers.AddQueryString(redirect_uri, "code", code);
                return Results.Redirect(state == null ? callback : QueryHelpers.AddQueryString(callback, "state", state));
            });

            app.MapPost("/api/account/external-login", (ExternalLogin login, ApiState s) =>
            {
                lock (s)
                {
                    if (login.Code == null || !s.SignInCodes.Remove(login.Code, out var memberId))
                    {
                        return ApiState.Error(StatusCodes.Status400BadRequest, "The SoundCloud sign-in has expired or was already used. Please try again.");
                    }

                    var token = new TokenDetails { BearerToken = ApiState.NewToken(), ExpiryTime = DateTime.UtcNow.AddDays(30) };
                    s.Sessions[token.BearerToken] = new ApiState.Session(memberId, token.ExpiryTime);
                    return Results.Ok(token);
                }
            });

            app.MapGet("/api/account/me", (HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    var active = s.Campaigns.Where(c => c.RepostCampaignState.text == "Active").ToList();
                    var others = active.Where(c => c.Submitter.Id != me.Id).ToList();
                    RequestRoutes.ExpireOverdue(s);
                    var pending = s.Requests.Where(r => r.RepostRequestState.text == "Pending").ToList();
                    me.ActiveCampaignsCount = active.Count - others.Count;
                    me.AllActiveCampaignsCount = others.Count;
                    me.RecommendedCampaignsCount = active.Count(c => CampaignRoutes.Recommended(c, me));
                    me.PendingRequestsCount = pending.Count(r => r.Reposter.Id == me.Id);
                    me.OutgoingPendingRequestsCount = pending.Count(r => r.Submitter.Id == me.Id);
                    return Results.Ok(ApiState.Copy<CurrentUserLegacy>(me));
                }
            });

            app.MapPost("/api/account/devices", (DeviceRegistration device, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    if (!s.Devices.TryGetValue(me.Id, out var devices))
                    {
                        s.Devices[me.Id] = devices = new List<DeviceRegistration>();
                    }

                    devices.RemoveAll(d => d.InstallId == device.InstallId);
                    devices.Add(device);
                    return Results.NoContent();
                }
            });

            app.MapPut("/api/account/email", (EmailUpdate update, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    if (!MailAddress.TryCreate(update.Email, out var address) || address.Address != update.Email.Trim())
                    {
                        return ApiState.Error(StatusCodes.Status400BadRequest, "Please enter a valid e-mail address.");
                    }

                    if (s.Members.Any(m => m.Id != me.Id && string.Equals(m.Email, address.Address, StringComparison.OrdinalIgnoreCase)))
                    {
                        return ApiState.Error(StatusCodes.Status409Conflict, "That e-mail address belongs to another account.");
                    }

                    me.Email = address.Address;
                    me.EmailValid = true;
                    me.EmailConfirmed = false;
                    SendConfirmation(s, me);
                    return Results.NoContent();
                }
            });

            app.MapPost("/api/account/email/resend", (HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    if (!me.EmailValid || me.EmailConfirmed)
                    {
                        return ApiState.Error(StatusCodes.Status400BadRequest, me.EmailConfirmed ? "Your e-mail address is already confirmed." : "Please set your e-mail address first.");
                    }

                    SendConfirmation(s, me);
                    return Results.NoContent();
                }
            });

            // The link in the confirmation e-mail: the token alone says whose address it confirms.
            app.MapPost("/api/account/email/confirm", (ConfirmEmail confirm, ApiState s) =>
            {
                lock (s)
                {
                    if (confirm.Token == null || !s.ConfirmationTokens.Remove(confirm.Token, out var memberId))
                    {
                        return ApiState.Error(StatusCodes.Status400BadRequest, "This confirmation link is no longer valid.");
                    }

                    var member = s.Member(memberId);
                    member.EmailConfirmed = true;
                    member.EmailOptions ??= new EmailOptions();
                    member.EmailOptions.MarketingOptIn = confirm.MarketingOptIn;
                    return Results.NoContent();
                }
            });

            app.MapGet("/api/account/referral", (HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    return me == null ? ApiState.NotSignedIn() : Results.Ok(new ReferredInfo { ReferralCode = s.ReferredBy.GetValueOrDefault(me.Id) });
                }
            });

            app.MapPost("/api/account/referral", (SetReferralCode referral, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    if (s.ReferredBy.ContainsKey(me.Id))
                    {
                        return ApiState.Error(StatusCodes.Status409Conflict, "A referral code is already set.");
                    }

                    var referrer = s.Members.FirstOrDefault(m => string.Equals(m.ReferralCode, referral.ReferralCode?.Trim(), StringComparison.OrdinalIgnoreCase));
                    if (referrer == null || referrer.Id == me.Id)
                    {
                        return ApiState.Error(StatusCodes.Status400BadRequest, "That referral code is unknown.");
                    }

                    s.ReferredBy[me.Id] = referrer.ReferralCode;
                    return Results.NoContent();
                }
            });

            app.MapGet("/api/genres", (ApiState s) =>
            {
                lock (s)
                {
                    return Results.Ok(s.Genres.ToArray());
                }
            });

            // The member's own choice, listed or not; saving it confirms the genres found at sign-up.
            app.MapPut("/api/account/genres", (string[] genres, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    var chosen = genres.Where(g => !string.IsNullOrWhiteSpace(g)).Select(g => g.Trim()).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
                    if (chosen.Length == 0)
                    {
                        return ApiState.Error(StatusCodes.Status400BadRequest, "Please choose at least one genre.");
                    }

                    me.Genres = chosen;
                    me.OnboardingSteps ??= new OnboardingSteps();
                    me.OnboardingSteps.GenresConfirmed = true;
                    return Results.NoContent();
                }
            });

            // The settings of the member's profile; the rest of the body is not read. Options left
            // out (null) stay as they were.
            app.MapPut("/api/account/settings", (CurrentUserInfo settings, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    if (settings.AcceptingSubmissions && !me.AcceptingSubmissions && !(me.EmailConfirmed && me.CanAcceptSubmissions))
                    {
                        return ApiState.Error(StatusCodes.Status400BadRequest, me.UnableToAcceptSubmissionsReason ?? "Please confirm your e-mail address before accepting direct repost requests.");
                    }

                    me.AcceptingSubmissions = settings.AcceptingSubmissions;
                    me.DirectRequestGenreMatching = settings.DirectRequestGenreMatching;
                    me.EmailOptions = settings.EmailOptions ?? me.EmailOptions;
                    me.PushOptions = settings.PushOptions ?? me.PushOptions;
                    return Results.NoContent();
                }
            });

            // The member's tracks and playlists, newest first. Given a member to ask for reposts, each
            // says whether it may be asked for: not while a request for it is pending, nor once it
            // was reposted or rejected, nor outside the genres of a member who takes only those.
            app.MapGet("/api/account/tracks", (int? reposterId, int offset, int fetch, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    var tracks = s.Tracks.Where(t => t.ExternalUserId == me.ExternalId).OrderByDescending(t => t.Created).ToList();
                    var page = tracks.Skip(offset).Take(fetch).Select(t => ApiState.Copy<Track>(t)).ToList();
                    foreach (var track in page)
                    {
                        var reason = Unavailable(s, me, reposterId, r => r.Track?.Id == track.Id, track.Genre);
                        track.Unavailable = reason != null;
                        track.UnavailableReason = reason ?? default;
                    }

                    return Results.Ok(new PagedResultSet<Track> { Total = tracks.Count, Offset = offset, Fetch = fetch, Results = page });
                }
            });

            app.MapGet("/api/account/playlists", (int? reposterId, int offset, int fetch, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    var playlists = s.Playlists.Where(p => p.ExternalUserId == me.ExternalId).OrderByDescending(p => p.Created).ToList();
                    var page = playlists.Skip(offset).Take(fetch).Select(p => ApiState.Copy<Playlist>(p)).ToList();
                    foreach (var playlist in page)
                    {
                        var reason = Unavailable(s, me, reposterId, r => r.Playlist?.Id == playlist.Id, playlist.Genre);
                        playlist.Unavailable = reason != null;
                        playlist.UnavailableReason = reason ?? default;
                    }

                    return Results.Ok(new PagedResultSet<Playlist> { Total = playlists.Count, Offset = offset, Fetch = fetch, Results = page });
                }
            });
        }

        /// <summary>Why the member may not ask the reposter for a repost of a track or playlist, or null.</summary>
        private static UnavailableReasonEnum? Unavailable(ApiState s, CurrentUserLegacy me, int? reposterId, Func<RepostRequest, bool> sameTarget, string genre)
        {
            var reposter = reposterId == null ? null : s.Member(reposterId.Value);
            if (reposter == null)
            {
                return null;
            }

            var asked = s.Requests.Where(r => r.Submitter.Id == me.Id && r.Reposter.Id == reposter.Id && sameTarget(r)).OrderBy(r => r.Created).LastOrDefault();
            switch (asked?.RepostRequestState.text)
            {
                case "Pending":
                    return UnavailableReasonEnum.Pending;
                case "Accepted":
                    return UnavailableReasonEnum.Reposted;
                case "Rejected":
                    return UnavailableReasonEnum.Declined;
            }

            return reposter.DirectRequestGenreMatching && !reposter.Genres.Contains(genre) ? UnavailableReasonEnum.WrongGenre : null;
        }

        /// <summary>"Sends" the confirmation e-mail: a new token replaces any the member had.</summary>
        private static void SendConfirmation(ApiState s, CurrentUserLegacy member)
        {
            foreach (var old in s.ConfirmationTokens.Where(t => t.Value == member.Id).Select(t => t.Key).ToList())
            {
                s.ConfirmationTokens.Remove(old);
            }

            s.ConfirmationTokens[ApiState.NewToken()] = member.Id;
        }
    }
}
