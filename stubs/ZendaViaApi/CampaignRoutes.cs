// Campaign routes of the ZendaVia web API stand-in: repost campaigns: browsing and reposting them, and a member's own campaigns.
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using ZendaVia.Web.Api.Models.BaseTypes.Params;
using ZendaVia.Web.Api.Models.RepostCampaigns;
using ZendaVia.Web.Api.Models.RepostCampaigns.Params;
using ZendaVia.Web.Api.Models.RepostRequests;
using ZendaVia.Web.Api.Models.Shared;
using ZendaVia.Web.Api.Models.SponsoredFollowCampaigns;
using ZendaVia.Web.Api.Models.Users;

namespace ZendaViaApi
{
    public static class CampaignRoutes
    {
        public static void MapCampaignRoutes(this WebApplication app)
        {
            MapBrowseRoutes(app);
            MapOwnCampaignRoutes(app);
        }

        /// <summary>Others' campaigns: browsing and reposting them, and the sponsored profiles offered beside a repost.</summary>
        private static void MapBrowseRoutes(WebApplication app)
        {
            // Browse: campaigns by state, genre (part of the name), paying at least the member's own
            // rate (OnlyMaxCredits) and, when recommended, others' campaigns in the member's genres;
            // newest listed first.
            app.MapPost("/api/campaigns/search", (RepostCampaignSearchParams search, bool? recommended, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    var found = s.Campaigns
                        .Where(c => InFilter(c, search.Filter))
                        .Where(c => string.IsNullOrEmpty(search.Genre) || c.TargetGenre.Contains(search.Genre.Trim(), StringComparison.OrdinalIgnoreCase))
                        .Where(c => !search.OnlyMaxCredits || c.CreditAmount.RepostCredits >= me.StandardCreditCost)
                        .Where(c => recommended != true || Recommended(c, me))
                        .OrderBy(c => search.Direction == SortDirectionEnum.Asc ? c.ListTime.Ticks : -c.ListTime.Ticks)
                        .ToList();
                    return Results.Ok(new RepostCampaignsResults
                    {
                        Total = found.Count,
                        Offset = search.Offset,
                        Fetch = search.Fetch,
                        Results = found.Skip(search.Offset).Take(search.Fetch).Select(c => ForMember(s, c, me)).ToList()
                    });
                }
            });

            // A repost for a campaign: the member earns the campaign's credits less the fee (and the
            // comment credits where CommentPlus is on and there is budget for them), the budget falls,
            // and the repost is kept as an accepted request, which the member may then rate.
            app.MapPost("/api/campaigns/{id:int}/reposts", (int id, AcceptCampaignRepost accept, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    var campaign = s.Campaigns.FirstOrDefault(c => c.Id == id);
                    if (campaign == null)
                    {
                        return ApiState.Error(StatusCodes.Status404NotFound, "This campaign no longer exists.");
                    }

                    var refusal = Refusal(s, campaign, me);
                    if (refusal != null)
                    {
                        return ApiState.Error(StatusCodes.Status409Conflict, refusal);
                    }

                    var amount = campaign.CreditAmount;
                    var credits = new CreditAmount
                    {
                        RepostCredits = amount.RepostCredits,
                        RepostFee = amount.RepostFee,
                        CommentCredits = amount.CommentCredits,
                        CommentCreditsClaimed = campaign.EnableIncentivisedCommentRules && !string.IsNullOrWhiteSpace(accept.TrackComment)
                            && campaign.StandardCreditSpendLeft >= amount.RepostCredits + amount.CommentCredits
                    };
                    campaign.CurrentStandardCreditSpend += credits.RepostCost;
                    campaign.RepostCount++;
                    if (campaign.StandardCreditSpendLeft < amount.RepostCredits)
                    {
                        campaign.RepostCampaignState = new RepostCampaignState { id = 3, text = "Finished" };
                    }

                    me.StandardCredits += credits.RepostTotal + (credits.CommentCreditsClaimed ? credits.CommentCredits : 0);
                    me.RepostsTotal++;

                    var now = DateTime.UtcNow;
                    var repost = new RepostRequest
                    {
                        Id = s.Requests.Select(r => r.Id).DefaultIfEmpty().Max() + 1,
                        Submitter = campaign.Submitter,
                        Reposter = s.Summary(me.Id),
                        Track = campaign.Track,
                        Playlist = campaign.Playlist,
                        RepostCampaign = new RepostCampaignSummary { Id = campaign.Id },
                        ReposterFollowers = me.Followers,
                        CreditAmount = credits,
                        FollowedSubmitter = accept.FollowedSubmitter,
                        FollowedArtist = accept.FollowedArtist,
                        TrackLike = accept.TrackLike,
                        TrackComment = accept.TrackComment,
                        RepostForDifferentArtist = campaign.RepostForDifferentArtist,
                        Created = now,
                        LastModified = now,
                        ExpiryTime = now,
                        RepostRequestState = new RepostRequestState { id = 2, text = "Accepted" }
                    };
                    s.Requests.Add(repost);
                    return Results.Ok(ApiState.Copy<RepostRequest>(repost));
                }
            });

            // A sponsored profile the member may follow for credits, offered beside a repost; none left: no content.
            app.MapGet("/api/sponsored-follows/next", (HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    var next = s.SponsoredFollows.FirstOrDefault(f => FollowRefusal(s, f, me) == null);
                    return next == null ? Results.NoContent() : Results.Ok(ApiState.Copy<SponsoredFollowCampaign>(next));
                }
            });

            app.MapPost("/api/sponsored-follows/{id:int}/follows", (int id, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    var follow = s.SponsoredFollows.FirstOrDefault(f => f.Id == id);
                    var refusal = follow == null ? "This sponsored profile no longer exists." : FollowRefusal(s, follow, me);
                    if (refusal != null)
                    {
                        return ApiState.Error(StatusCodes.Status409Conflict, refusal);
                    }

                    s.SponsoredFollowers.Add((me.Id, follow.Id));
                    follow.CurrentFollows++;
                    me.StandardCredits += follow.FollowerBidCredits;
                    return Results.NoContent();
                }
            });
        }

        /// <summary>The member's own campaigns: listing, starting, editing, stopping and boosting them.</summary>
        private static void MapOwnCampaignRoutes(WebApplication app)
        {
            // The member's campaigns in every state, newest first.
            app.MapGet("/api/campaigns/mine", (int offset, int fetch, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    var mine = s.Campaigns.Where(c => c.Submitter.Id == me.Id).OrderByDescending(c => c.Created).ToList();
                    return Results.Ok(new RepostCampaignsResults
                    {
                        Total = mine.Count,
                        Offset = offset,
                        Fetch = fetch,
                        Results = mine.Skip(offset).Take(fetch).Select(c => ApiState.Copy<RepostCampaign>(c)).ToList()
                    });
                }
            });

            // A campaign for one of the member's tracks or playlists, within the plan's active campaigns
            // and budget, its budget reserved from the member's credits. Where the member stopped a
            // campaign for the same one, that campaign runs again with the new budget added to what it spent.
            app.MapPost("/api/campaigns", (NewRepostCampaign start, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    var track = start.IsTrack ? s.Tracks.FirstOrDefault(t => t.ExternalId == start.ExternalTrackId && t.ExternalUserId == me.ExternalId) : null;
                    var playlist = start.IsPlaylist ? s.Playlists.FirstOrDefault(p => p.ExternalId == start.ExternalPlaylistId && p.ExternalUserId == me.ExternalId) : null;
                    if (track == null && playlist == null)
                    {
                        return ApiState.Error(StatusCodes.Status404NotFound, "That track or playlist isn't one of yours.");
                    }

                    if (playlist != null && !me.SubscriptionPlan.CanRepostPlaylist)
                    {
                        return ApiState.Error(StatusCodes.Status403Forbidden, "Campaigns for playlists need an Artist Plan.");
                    }

                    if (CustomRulesRefused(me, start))
                    {
                        return ApiState.Error(StatusCodes.Status403Forbidden, CustomRulesRefusal);
                    }

                    if (s.Campaigns.Count(c => c.Submitter.Id == me.Id && c.RepostCampaignState.text == "Active") >= me.SubscriptionPlan.ActiveCampaignLimit)
                    {
                        return ApiState.Error(StatusCodes.Status403Forbidden, $"Your plan's limit of active campaigns ({me.SubscriptionPlan.ActiveCampaignLimit}) is reached.");
                    }

                    if (start.MaxStandardCreditSpend > me.SubscriptionPlan.MaxCampaignBudget)
                    {
                        return ApiState.Error(StatusCodes.Status403Forbidden, $"Your plan allows a budget of at most {me.SubscriptionPlan.MaxCampaignBudget} credits.");
                    }

                    if (start.MaxStandardCreditSpend < me.StandardCreditCost)
                    {
                        return ApiState.Error(StatusCodes.Status400BadRequest, $"The budget must pay for at least one repost ({me.StandardCreditCost} credits).");
                    }

                    if (start.MaxStandardCreditSpend > me.StandardCredits)
                    {
                        return ApiState.Error(StatusCodes.Status402PaymentRequired, $"You don't have enough credits for this budget: you have {me.StandardCredits}.");
                    }

                    var now = DateTime.UtcNow;
                    var campaign = s.Campaigns.FirstOrDefault(c => c.Submitter.Id == me.Id && c.RepostCampaignState.text == "Stopped"
                        && c.Track?.Id == track?.Id && c.Playlist?.Id == playlist?.Id);
                    if (campaign == null)
                    {
                        campaign = new RepostCampaign
                        {
                            Id = s.Campaigns.Select(c => c.Id).DefaultIfEmpty().Max() + 1,
                            Submitter = s.Summary(me.Id),
                            Track = track,
                            Playlist = playlist,
                            ListTime = now,
                            Created = now,
                            ExpiryTime = now.AddDays(7),
                            CreditAmount = new CreditAmount { RepostCredits = me.StandardCreditCost, RepostFee = 1, CommentCredits = start.CommentIncentiveCredits ?? 2 },
                            BoostsAvailable = me.SubscriptionPlan.FreeBoostsPerCampaign
                        };
                        s.Campaigns.Add(campaign);
                    }

                    me.StandardCredits -= start.MaxStandardCreditSpend;
                    campaign.MaxStandardCreditSpend = campaign.CurrentStandardCreditSpend + start.MaxStandardCreditSpend;
                    campaign.EnableIncentivisedCommentRules = start.EnableIncentivisedCommentRules == true;
                    SetRules(campaign, start);
                    campaign.RepostCampaignState = new RepostCampaignState { id = 1, text = "Active" };
                    campaign.LastModified = now;
                    return Results.Ok(ApiState.Copy<RepostCampaign>(campaign));
                }
            });

            app.MapPut("/api/campaigns/{id:int}", (int id, UpdateRepostCampaign update, HttpContext http, ApiState s) => WithOwn(s, http, id, (me, campaign) =>
            {
                if (CustomRulesRefused(me, update))
                {
                    return ApiState.Error(StatusCodes.Status403Forbidden, CustomRulesRefusal);
                }

                campaign.EnableIncentivisedCommentRules = update.EnableIncentivisedCommentRules;
                if (update.CommentIncentiveCredits > 0)
                {
                    campaign.CreditAmount.CommentCredits = update.CommentIncentiveCredits;
                }

                SetRules(campaign, update);
                campaign.LastModified = DateTime.UtcNow;
                return Results.Ok(ApiState.Copy<RepostCampaign>(campaign));
            }));

            // Stopping hands the unspent budget back; the free boosts stay for when it runs again.
            app.MapPost("/api/campaigns/{id:int}/stop", (int id, HttpContext http, ApiState s) => WithOwn(s, http, id, (me, campaign) =>
            {
                if (campaign.RepostCampaignState.text != "Active")
                {
                    return ApiState.Error(StatusCodes.Status409Conflict, "Only a running campaign can be stopped.");
                }

                me.StandardCredits += campaign.StandardCreditSpendLeft;
                campaign.MaxStandardCreditSpend = campaign.CurrentStandardCreditSpend;
                campaign.RepostCampaignState = new RepostCampaignState { id = 2, text = "Stopped" };
                campaign.LastModified = DateTime.UtcNow;
                return Results.Ok(ApiState.Copy<RepostCampaign>(campaign));
            }));

            // A boost lists the campaign at the top again; this one is paid for with credits.
            app.MapPost("/api/campaigns/{id:int}/boosts", (int id, HttpContext http, ApiState s) => WithOwn(s, http, id, (me, campaign) =>
            {
                var cost = BoostCost(me.SubscriptionPlan, campaign);
                if (campaign.RepostCampaignState.text != "Active" || !me.SubscriptionPlan.CanBoostCampaign)
                {
                    return ApiState.Error(StatusCodes.Status409Conflict, "Only a running campaign can be boosted, on a plan that boosts.");
                }

                if (me.StandardCredits < cost)
                {
                    return ApiState.Error(StatusCodes.Status402PaymentRequired, $"A boost costs {cost} credits and you have {me.StandardCredits}.");
                }

                me.StandardCredits -= cost;
                return Results.Ok(Boost(s, campaign, new BoostSource { id = 1, text = "Credits" }));
            }));

            // A free boost, of those the member's plan gave the campaign.
            app.MapPost("/api/campaigns/free-boosts", (ConsumeRepostCampaignBoost consume, HttpContext http, ApiState s) => WithOwn(s, http, consume.RepostCampaignId, (me, campaign) =>
            {
                if (campaign.RepostCampaignState.text != "Active" || campaign.BoostsAvailable < 1)
                {
                    return ApiState.Error(StatusCodes.Status409Conflict, "This campaign has no free boost to use now.");
                }

                campaign.BoostsAvailable--;
                return Results.Ok(Boost(s, campaign, new BoostSource { id = 2, text = "Free" }));
            }));
        }

        private const string CustomRulesRefusal = "Custom campaign rules need an Artist Plan.";

        /// <summary>Runs the change on the signed-in member's campaign, under the state's lock.</summary>
        private static IResult WithOwn(ApiState s, HttpContext http, int id, Func<CurrentUserLegacy, RepostCampaign, IResult> change)
        {
            lock (s)
            {
                var me = s.SignedIn(http);
                if (me == null)
                {
                    return ApiState.NotSignedIn();
                }

                var campaign = s.Campaigns.FirstOrDefault(c => c.Id == id && c.Submitter.Id == me.Id);
                return campaign == null ? ApiState.Error(StatusCodes.Status404NotFound, "That campaign isn't one of yours.") : change(me, campaign);
            }
        }

        private static bool CustomRulesRefused(CurrentUserLegacy me, IRepostCampaignCustomRules rules)
            => !me.SubscriptionPlan.CustomCampaigns && (rules.MaxReposterFollowers != null || rules.DayRepostLimit != null
                || rules.DayRepostAvgLimit != null || rules.HourRepostLimit != null || rules.RequireGenreMatch || rules.RequireUserGenreMatch);

        private static void SetRules(RepostCampaign campaign, IRepostCampaignCustomRules rules)
        {
            campaign.MaxReposterFollowers = rules.MaxReposterFollowers;
            campaign.DayRepostLimit = rules.DayRepostLimit;
            campaign.DayRepostAvgLimit = rules.DayRepostAvgLimit;
            campaign.HourRepostLimit = rules.HourRepostLimit;
            campaign.RequireGenreMatch = rules.RequireGenreMatch;
            campaign.RequireUserGenreMatch = rules.RequireUserGenreMatch;
        }

        /// <summary>A paid boost costs as much as ten of the campaign's reposts, times the plan's factor.</summary>
        private static int BoostCost(SubscriptionPlan plan, RepostCampaign campaign)
            => (int)Math.Ceiling(campaign.CreditAmount.RepostCredits * 10 * (plan.BoostCampaignCostFactor ?? 1m));

        private static RepostCampaignBoost Boost(ApiState s, RepostCampaign campaign, BoostSource source)
        {
            var boost = new RepostCampaignBoost { Id = s.Boosts.Count + 1, Created = DateTime.UtcNow, BoostSource = source };
            s.Boosts.Add(boost);
            campaign.ListTime = boost.Created;
            return boost;
        }

        private static bool InFilter(RepostCampaign campaign, RepostCampaignFilterEnum filter)
        {
            var state = campaign.RepostCampaignState.text;
            return filter switch
            {
                RepostCampaignFilterEnum.None => true,
                RepostCampaignFilterEnum.NotFinished => state != "Finished",
                _ => state == filter.ToString()
            };
        }

        /// <summary>The campaign as the member sees it: whether they reposted it already and may repost it.</summary>
        private static RepostCampaign ForMember(ApiState s, RepostCampaign campaign, CurrentUserLegacy me)
        {
            var copy = ApiState.Copy<RepostCampaign>(campaign);
            copy.AlreadyReposted = Reposted(s, campaign, me);
            copy.NotEligibleReason = Refusal(s, campaign, me);
            copy.IsEligible = copy.NotEligibleReason == null;
            return copy;
        }

        private static bool Reposted(ApiState s, RepostCampaign campaign, CurrentUserLegacy me)
            => s.Requests.Any(r => r.RepostCampaign?.Id == campaign.Id && r.Reposter.Id == me.Id);

        /// <summary>Recommended to the member: another member's campaign in one of the member's genres.</summary>
        public static bool Recommended(RepostCampaign campaign, CurrentUserLegacy me)
            => campaign.Submitter.Id != me.Id && me.Genres.Contains(campaign.TargetGenre);

        /// <summary>Why the member may not repost the campaign, or null when they may.</summary>
        private static string Refusal(ApiState s, RepostCampaign campaign, CurrentUserLegacy me)
        {
            if (campaign.Submitter.Id == me.Id)
            {
                return "You can't repost your own campaign.";
            }

            if (campaign.RepostCampaignState.text != "Active")
            {
                return "This campaign is no longer running.";
            }

            if (Reposted(s, campaign, me))
            {
                return "You have already reposted this campaign.";
            }

            if (campaign.StandardCreditSpendLeft < campaign.CreditAmount.RepostCredits)
            {
                return "This campaign's budget is spent.";
            }

            if (campaign.RequireGenreMatch && !me.Genres.Contains(campaign.TargetGenre))
            {
                return "This campaign takes reposts only from members of its genre.";
            }

            return me.Followers > campaign.MaxReposterFollowers ? "You have more followers than this campaign takes." : null;
        }

        private static string FollowRefusal(ApiState s, SponsoredFollowCampaign follow, CurrentUserLegacy me)
        {
            if (follow.Submitter.Id == me.Id)
            {
                return "You can't follow your own sponsored profile.";
            }

            if (s.SponsoredFollowers.Contains((me.Id, follow.Id)))
            {
                return "You already follow this profile.";
            }

            return follow.CurrentFollows >= follow.TargetFollows ? "This sponsored profile has all its follows." : null;
        }
    }
}
