// Request routes of the ZendaVia web API stand-in: repost requests: the incoming and outgoing requests, answering and rating them.
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using ZendaVia.Web.Api.Models.RepostRequests;

namespace ZendaViaApi
{
    public static class RequestRoutes
    {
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
        }

        private static (decimal? Average, int Count) WithRating(decimal? average, int count, int rating)
            => (((average ?? 0) * count + rating) / (count + 1), count + 1);
    }
}
