// User routes of the ZendaVia web API stand-in: members: searching them and their profiles.
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using ZendaVia.Web.Api.Models.BaseTypes;
using ZendaVia.Web.Api.Models.RepostRequests;
using ZendaVia.Web.Api.Models.Users;
using ZendaVia.Web.Api.Models.Users.Params;

namespace ZendaViaApi
{
    public static class UserRoutes
    {
        public static void MapUserRoutes(this WebApplication app)
        {
            // A member's public profile: what the User model holds, none of the account's own fields.
            app.MapGet("/api/users/{id:int}", (int id, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    if (s.SignedIn(http) == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    var member = s.Member(id);
                    return member == null ? ApiState.Error(StatusCodes.Status404NotFound, "This member no longer exists.") : Results.Ok(ApiState.Copy<User>(member));
                }
            });

            // The reposts a member has made and that still stand, newest first.
            app.MapGet("/api/users/{id:int}/reposts", (int id, int? offset, int? fetch, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    if (s.SignedIn(http) == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    var reposts = s.Requests.Where(r => r.Reposter.Id == id && r.RepostRequestState.text == "Accepted")
                        .OrderByDescending(r => r.LastModified).ToList();
                    var skip = Math.Max(offset ?? 0, 0);
                    var take = Math.Clamp(fetch ?? 20, 1, 100);
                    return Results.Ok(new PagedResultSet<RepostRequest>
                    {
                        Total = reposts.Count,
                        Offset = skip,
                        Fetch = take,
                        Results = reposts.Skip(skip).Take(take).Select(ApiState.Copy<RepostRequest>).ToList()
                    });
                }
            });

            // A member takes one of their own reposts off their SoundCloud page.
            app.MapDelete("/api/users/{id:int}/reposts/{repostId:int}", (int id, int repostId, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    if (me.Id != id)
                    {
                        return ApiState.Error(StatusCodes.Status403Forbidden, "You can only remove your own reposts.");
                    }

                    var repost = s.Requests.FirstOrDefault(r => r.Id == repostId && r.Reposter.Id == me.Id && r.RepostRequestState.text == "Accepted");
                    if (repost == null)
                    {
                        return ApiState.Error(StatusCodes.Status404NotFound, "This repost is no longer on your profile.");
                    }

                    var now = DateTime.UtcNow;
                    repost.RepostRequestState = new RepostRequestState { id = 5, text = "Removed" };
                    repost.RepostExpiryTime = now;
                    repost.LastModified = now;
                    me.LastRepostRemovedTime = now;
                    return Results.NoContent();
                }
            });

            // The other members whose name or a genre holds the text; recommended first: those who
            // share most genres with the member, then the best reputed.
            app.MapPost("/api/users/search", (UserSearchParamsV2 search, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    var text = search.NameOrGenre?.Trim() ?? "";
                    var found = s.Members
                        .Where(m => m.Id != me.Id
                            && (search.Filter != UserFilterEnum.AcceptingSubmissions || m.AcceptingSubmissions)
                            && (m.Name.Contains(text, StringComparison.OrdinalIgnoreCase)
                                || m.Genres.Any(g => g.Contains(text, StringComparison.OrdinalIgnoreCase))))
                        .OrderByDescending(m => m.Genres.Intersect(me.Genres).Count())
                        .ThenByDescending(m => m.ReputationScore)
                        .ToList();
                    return Results.Ok(new PagedResultSet<User>
                    {
                        Total = found.Count,
                        Offset = search.Offset,
                        Fetch = search.Fetch,
                        Results = found.Skip(search.Offset).Take(search.Fetch).Select(ApiState.Copy<User>).ToList()
                    });
                }
            });
        }
    }
}
