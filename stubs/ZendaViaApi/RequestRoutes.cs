// Request routes of the ZendaVia web API stand-in: repost requests: the incoming and outgoing requests, answering and rating them.
// The credits a request offers are taken from the submitter when it is sent; accepting pays them to
// the reposter less the fee (the comment credits only for a comment), rejecting or expiry hands them back.
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using ZendaVia.Web.Api.Models.BaseTypes;
using ZendaVia.Web.Api.Models.RepostRequests;
using ZendaVia.Web.Api.Models.Shared;
using ZendaVia.Web.Api.Models.Users;

namespace ZendaViaApi
{
    public static class RequestRoutes
    {
        /// <summary>The site's share of a request's credits, in percent, at least one credit.</summary>
        private const int FeePercent = 10;

        private static readonly TimeSpan AnswerTime = TimeSpan.FromDays(7);
        private static readonly TimeSpan RepostTime = TimeSpan.FromDays(7);

        public static void MapRequestRoutes(this WebApplication app)
        {
            // The reposter rates what they reposted, from 1 to 10, once; a null rating skips it. A
            // rating joins the track's (or playlist's) average.
            app.MapPost("/api/requests/{id:int}/rating", (int id, RepostRating rating, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    var request = s.Requests.FirstOrDefault(r => r.Id == id && r.Reposter.Id == me.Id);
                    if (request == null || request.RepostRequestState.text != "Accepted")
                    {
                        return ApiState.Error(StatusCodes.Status404NotFound, "There is no repost of yours to rate.");
                    }

                    if (s.Ratings.ContainsKey(id))
                    {
                        return ApiState.Error(StatusCodes.Status409Conflict, "You have already rated this repost.");
                    }

                    if (rating.Rating is < 1 or > 10)
                    {
                        return ApiState.Error(StatusCodes.Status400BadRequest, "Please rate from 1 to 10.");
                    }

                    s.Ratings[id] = rating.Rating;
                    if (rating.Rating is int given)
                    {
                        var track = s.Tracks.FirstOrDefault(t => t.Id == request.Track?.Id);
                        var playlist = s.Playlists.FirstOrDefault(p => p.Id == request.Playlist?.Id);
                        if (track != null)
                        {
                            (track.RatingAverage, track.RatingCount) = WithRating(track.RatingAverage, track.RatingCount, given);
                        }

                        if (playlist != null)
                        {
                            (playlist.RatingAverage, playlist.RatingCount) = WithRating(playlist.RatingAverage, playlist.RatingCount, given);
                        }
                    }

                    return Results.NoContent();
                }
            });

            app.MapGet("/api/requests/pending", (int offset, int fetch, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    ExpireOverdue(s);
                    var pending = s.Requests.Where(r => r.Reposter.Id == me.Id && r.RepostRequestState.text == "Pending")
                        .OrderBy(r => r.ExpiryTime).ToList();
                    return Results.Ok(new PagedResultSet<RepostRequest>
                    {
                        Total = pending.Count,
                        Offset = offset,
                        Fetch = fetch,
                        Results = pending.Skip(offset).Take(fetch).Select(ApiState.Copy<RepostRequest>).ToList()
                    });
                }
            });

            app.MapPost("/api/requests/to/{reposterId:int}", (int reposterId, NewRepostRequest request, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    var reposter = s.Member(reposterId);
                    var track = request.IsTrack ? s.Tracks.FirstOrDefault(t => t.ExternalId == request.ExternalTrackId) : null;
                    var playlist = request.IsPlaylist ? s.Playlists.FirstOrDefault(p => p.ExternalId == request.ExternalPlaylistId) : null;
                    if (reposter == null || (track == null) == (playlist == null))
                    {
                        return ApiState.Error(StatusCodes.Status404NotFound, "No such member, track or playlist.");
                    }

                    if (reposter.Id == me.Id)
                    {
                        return ApiState.Error(StatusCodes.Status400BadRequest, "You can't request a repost from yourself.");
                    }

                    if (!reposter.AcceptingSubmissions)
                    {
                        return ApiState.Error(StatusCodes.Status400BadRequest, $"{reposter.Name} is not accepting requests right now.");
                    }

                    var credits = new CreditAmount
                    {
                        RepostCredits = reposter.StandardCreditCost,
                        RepostFee = Math.Max(1, reposter.StandardCreditCost * FeePercent / 100),
                        CommentCredits = Math.Max(0, request.CommentIncentiveCredits ?? 0)
                    };
                    var cost = credits.RepostCredits + credits.CommentCredits;
                    if (me.StandardCredits < cost)
                    {
                        return ApiState.Error(StatusCodes.Status400BadRequest, $"This request costs {cost} credits and you have {me.StandardCredits}.");
                    }

                    ExpireOverdue(s);
                    if (s.Requests.Count(r => r.Submitter.Id == me.Id && r.RepostRequestState.text == "Pending") >= me.SubscriptionPlan.MaxPendingRequests)
                    {
                        return ApiState.Error(StatusCodes.Status403Forbidden, $"Your plan's limit of requests waiting for an answer ({me.SubscriptionPlan.MaxPendingRequests}) is reached.");
                    }

                    if (!me.EmailConfirmed)
                    {
                        return ApiState.Error(StatusCodes.Status403Forbidden, "Please confirm your e-mail address before requesting reposts.");
                    }

                    me.StandardCredits -= cost;
                    var now = DateTime.UtcNow;
                    var created = new RepostRequest
                    {
                        Id = s.Requests.Select(r => r.Id).DefaultIfEmpty().Max() + 1,
                        Submitter = s.Summary(me.Id),
                        Reposter = s.Summary(reposter.Id),
                        Track = track,
                        Playlist = playlist,
                        ReposterFollowers = reposter.Followers,
                        CreditAmount = credits,
                        SubmitterMessage = request.SubmitterMessage,
                        FollowedReposter = request.FollowReposter,
                        Created = now,
                        LastModified = now,
                        ExpiryTime = now + AnswerTime,
                        RepostForDifferentArtist = (track?.ExternalUserId ?? playlist.ExternalUserId) != me.ExternalId,
                        RepostRequestState = new RepostRequestState { id = 1, text = "Pending" }
                    };
                    s.Requests.Add(created);
                    return Results.Ok(ApiState.Copy<RepostRequest>(created));
                }
            });

            app.MapPost("/api/requests/{id:int}/accept", (int id, AcceptRepostRequest accept, HttpContext http, ApiState s)
                => Answer(id, http, s, (request, me) =>
                {
                    var credits = request.CreditAmount;
                    credits.CommentCreditsClaimed = credits.CommentCredits > 0 && !string.IsNullOrWhiteSpace(accept.TrackComment);
                    me.StandardCredits += credits.RepostTotal + (credits.CommentCreditsClaimed ? credits.CommentCredits : 0);
                    if (!credits.CommentCreditsClaimed)
                    {
                        s.Member(request.Submitter.Id).StandardCredits += credits.CommentCredits;
                    }

                    request.FollowedSubmitter = accept.FollowedSubmitter;
                    request.FollowedArtist = accept.FollowedArtist;
                    request.TrackLike = accept.TrackLike;
                    request.TrackComment = accept.TrackComment;
                    request.RepostExpiryTime = DateTime.UtcNow + RepostTime;
                    request.RepostRequestState = new RepostRequestState { id = 2, text = "Accepted" };
                }));

            app.MapPost("/api/requests/{id:int}/reject", (int id, RejectRepostRequest reject, HttpContext http, ApiState s)
                => Answer(id, http, s, (request, me) =>
                {
                    Refund(s, request);
                    request.RejectedReason = reject.RejectedReason;
                    request.RepostRequestState = new RepostRequestState { id = 3, text = "Rejected" };
                }));
        }

        private static (decimal? Average, int Count) WithRating(decimal? average, int count, int rating)
            => (((average ?? 0) * count + rating) / (count + 1), count + 1);

        /// <summary>Answers a request to the signed-in member once, while it is pending; answers it again, or late, are refused.</summary>
        private static IResult Answer(int id, HttpContext http, ApiState s, Action<RepostRequest, CurrentUserLegacy> answer)
        {
            lock (s)
            {
                var me = s.SignedIn(http);
                if (me == null)
                {
                    return ApiState.NotSignedIn();
                }

                var request = s.Requests.FirstOrDefault(r => r.Id == id && r.Reposter.Id == me.Id);
                if (request == null)
                {
                    return ApiState.Error(StatusCodes.Status404NotFound, "No such request.");
                }

                ExpireOverdue(s);
                if (request.RepostRequestState.text != "Pending")
                {
                    return ApiState.Error(StatusCodes.Status409Conflict, $"This request is no longer waiting for an answer: it is {request.RepostRequestState.text.ToLowerInvariant()}.");
                }

                answer(request, me);
                request.LastModified = DateTime.UtcNow;
                return Results.Ok(ApiState.Copy<RepostRequest>(request));
            }
        }

        /// <summary>Pending requests past their expiry time expire, and their credits go back to the submitter.</summary>
        public static void ExpireOverdue(ApiState s)
        {
            foreach (var request in s.Requests.Where(r => r.RepostRequestState.text == "Pending" && r.ExpiryTime <= DateTime.UtcNow))
            {
                Refund(s, request);
                request.RepostRequestState = new RepostRequestState { id = 4, text = "Expired" };
            }
        }

        private static void Refund(ApiState s, RepostRequest request)
            => s.Member(request.Submitter.Id).StandardCredits += request.CreditAmount.RepostCredits + request.CreditAmount.CommentCredits;
    }
}
