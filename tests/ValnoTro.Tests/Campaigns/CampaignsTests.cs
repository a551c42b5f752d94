/*
 * Drives the booted app as member 1 or 4 through the campaign screens: the list and its filters,
 * paging, reposting and rating, refusals, and the audio player. Each test boots its own app and
 * disposes it at the end. View models and controls are touched only inside OnMain, and each
 * asynchronous outcome is awaited with WaitUntil, whose text names what is awaited. Results are
 * checked both on screen and in the API's state, read through app.Api.State; the helpers at the
 * end open the list, open a repost page, read ids, copy campaigns and tap player controls.
 */
using System.Collections.Generic;
using System.Linq;
using MvvmCross;
using ValnoTro.Core.Forms.Pages;
using ValnoTro.Core.Forms.Views;
using ValnoTro.Core.Standard.Models;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.ViewModels;
using ValnoTro.Tests.Api;
using ValnoTro.Tests.Droid;
using Xamarin.Forms;
using Xunit;
using ZendaVia.Web.Api.Models.RepostCampaigns;
using ZendaVia.Web.Api.Models.RepostRequests;

namespace ValnoTro.Tests.Campaigns
{
    /// <summary>Browsing campaigns, reposting one, rating the repost, and the track player, as member 1 (Nova Lane).</summary>
    [Collection(AppCollection.Name)]
    public class CampaignsTests
    {
        [Fact]
        public void BrowseListsTheRunningCampaignsAsTheMemberMayActOnThemAndNarrowsThem()
        {
            using var app = BootedApp.Start(member: 1);
            var (page, vm) = Browse(app);

            // The four campaigns come in this order. Campaign 11 is the member's own, so it shows
            // as neither repostable nor refused; 13 is refused, and 12 may be reposted for 5
            // credits.
            Assert.Equal(new[] { 13, 12, 11, 14 }, Ids(app, vm));
            var items = app.OnMain(() => vm.ListItems.ToDictionary(i => i.RepostCampaign.Id));
            Assert.True(items[11].IsOwnCampaign && !items[11].CanRepost && !items[11].CantRepost);
            Assert.True(items[13].CantRepost && !items[13].CanRepost);
            Assert.True(items[12].CanRepost);
            Assert.Equal("Repost +5 Credits", items[12].RepostText);

            var search = BootedApp.Within(page).OfType<SearchBar>().Single();
            app.OnMain(() =>
            {
                // The search starts on the button press. Clearing the text afterwards brings all
                // four back with no press.
                search.Text = "hip";
                search.OnSearchButtonPressed();
            });
            app.WaitUntil(() => Ids(app, vm).SequenceEqual(new[] { 12 }), "the Hip Hop campaign alone");
            app.OnMain(() => search.Text = "");
            app.WaitUntil(() => vm.ListItems.Count == 4, "all campaigns again");

            // The member's genres are House and Techno: the one campaign in them is their own, which is
            // not recommended to them. Only campaign 11 pays their rate of 10.
            app.OnMain(() => vm.ShowRecommended = true);
            app.WaitUntil(() => !vm.IsBusy && vm.ListItems.Count == 0 && vm.ShowFilterText == "Recommended", "no campaign recommended");
            app.OnMain(() => vm.ShowRecommended = false);
            app.WaitUntil(() => vm.ListItems.Count == 4, "all campaigns again");
            app.OnMain(() => vm.ShowEarningRange = true);
            app.WaitUntil(() => Ids(app, vm).SequenceEqual(new[] { 11 }) && vm.ShowEarningText == "Full Rate", "the campaigns paying the member's rate");

            // Uses an item read before the filters changed; the command opens the profile of
            // campaign 12's submitter.
            app.OnMain(() => vm.OpenProfileCommand.Execute(items[12]));
            app.WaitUntil(() => app.TopPage is ProfilePage, "the submitter's profile");
        }

        [Fact]
        public void PullToRefreshThenTheEndOfTheListLoadsMoreWithoutRepeatingAHiddenCampaign()
        {
            using var app = BootedApp.Start(member: 1);
            var (page, vm) = Browse(app);
            // Takes the same lock the API's routes take on the state, so no request reads the list
            // while the twenty copies, ids 100 to 119, are added.
            lock (app.Api.State)
            {
                var model = app.Api.State.Campaigns.Single(c => c.Id == 12);
                app.Api.State.Campaigns.AddRange(Enumerable.Range(100, 20).Select(id => Copy(model, id)));
            }

            var list = BootedApp.Within(page).OfType<ListView>().Single();
            app.OnMain(() => list.BeginRefresh());
            // The 4 campaigns plus 20 copies make 24, and the refresh shows a first page of 20.
            app.WaitUntil(() => vm.ListItems.Count == 20 && !list.IsRefreshing, "the first page of 24 campaigns");

            app.OnMain(() =>
            {
                // Hides the first item, then scrolls to the last one to load the rest. 24 less the
                // hidden one leaves 23, all different, with 13 gone, so the hidden item was
                // campaign 13 and no item of the first page comes back.
                vm.HideCommand.Execute(vm.ListItems[0]);
                list.ScrollTo(vm.ListItems.Last(), ScrollToPosition.End, false);
            });
            app.WaitUntil(() => vm.ListItems.Count == 23, "the rest of the campaigns");
            Assert.Equal(23, Ids(app, vm).Distinct().Count());
            Assert.DoesNotContain(13, Ids(app, vm));
        }

        [Fact]
        public void ARepostEarnsTheCampaignsCreditsAndOpensTheRatingWhichTheStandInRecords()
        {
            using var app = BootedApp.Start(member: 1);
            var repostPage = OpenRepost(app, 12);
            var vm = repostPage.ViewModel;
            app.WaitUntil(() => vm.ShowSponsoredFollow, "the sponsored follow offered");
            Assert.Equal(("Repost for 5 Credits", "Follow Kai Sato"), app.OnMain(() => (vm.AcceptText, vm.SponsoredFollowText)));

            app.OnMain(() =>
            {
                vm.FollowSponsored = true;
                vm.TrackLike = true;
                // The sponsored follow and the like are set before the repost, which then opens
                // the rating page.
                vm.RepostCommand.Execute(null);
            });
            app.WaitUntil(() => app.TopPage is RateRepostPage, "the rating");

            var state = app.Api.State;
            // The campaign repost is stored among the requests with member 1 as reposter. Ratings
            // is written by the rating route, which only finds a request whose reposter is the
            // signed-in member.
            var repost = state.Requests.Single(r => r.RepostCampaign?.Id == 12);
            // 250 is the balance when no credits move, as the refusal test shows. The rest is what
            // this repost is expected to credit.
            Assert.Equal(250 + 5 + 3, state.Member(1).StandardCredits);
            Assert.Equal(6, state.Campaigns.Single(c => c.Id == 12).CurrentStandardCreditSpend);
            Assert.True(repost.TrackLike && repost.Reposter.Id == 1);
            var ratePage = (RateRepostPage)app.TopPage;
            Assert.Equal(repost.Id, ratePage.ViewModel.RepostRequest.Id);

            // The rating buttons carry their score as a string command parameter. SendClicked
            // raises the button's click as a tap would.
            var seven = BootedApp.Within(ratePage).OfType<Button>().Single(b => (string)b.CommandParameter == "7");
            app.OnMain(() => ((IButtonController)seven).SendClicked());
            app.WaitUntil(() => app.TopPage is CampaignsPage, "the rating and the repost page closed");
            Assert.Equal(7, state.Ratings[repost.Id]);
            // For a track with no rating yet, WithRating gives (0 × 0 + 7) / 1 = 7 and a count of
            // 1.
            Assert.Equal((7m, 1), (repost.Track.RatingAverage, repost.Track.RatingCount));
        }

        [Fact]
        public void APlaylistsRepostClosesThePageWithoutARating()
        {
            using var app = BootedApp.Start(member: 1);
            var repostPage = OpenRepost(app, 14);

            // A playlist repost goes back to the list with no rating page, and 3 credits over the
            // 250 are expected.
            app.OnMain(() => repostPage.ViewModel.RepostCommand.Execute(null));
            app.WaitUntil(() => app.TopPage is CampaignsPage, "the repost page closed");
            Assert.Equal(250 + 3, app.Api.State.Member(1).StandardCredits);
        }

        [Theory]
        [InlineData(11, 40, "You can't repost your own campaign.")]
        [InlineData(12, 55, "This campaign's budget is spent.")]
        public void ARepostTheApiRefusesShowsWhyAndMovesNoCredits(int campaignId, int spent, string why)
        {
            using var app = BootedApp.Start(member: 1);
            var repostPage = OpenRepost(app, campaignId);
            // The spend is changed after the page has opened, under the API's lock, so the refusal
            // comes from the API when the repost is sent. OpenRepost runs the list's command
            // directly, so the page opens even for campaign 11, whose CanRepost is false.
            lock (app.Api.State)
            {
                app.Api.State.Campaigns.Single(c => c.Id == campaignId).CurrentStandardCreditSpend = spent;
            }

            app.OnMain(() => repostPage.ViewModel.RepostCommand.Execute(null));
            app.WaitUntil(() => repostPage.ViewModel.Message?.Message == why, "the refusal");
            // The page stays on top and shows the message, the balance stays at 250, and no
            // request is stored for the campaign.
            Assert.Same(repostPage, app.TopPage);
            Assert.Equal(250, app.Api.State.Member(1).StandardCredits);
            Assert.DoesNotContain(app.Api.State.Requests, r => r.RepostCampaign?.Id == campaignId);
        }

        [Fact]
        public void SkipIsRecordedAndTheRepostCantBeRatedAfter()
        {
            // Member 4 (Theo Brandt) reposted track 102 for member 1: request 22.
            using var app = BootedApp.Start(member: 4);
            // Request 22 is read from the API's state and handed to the rating page as navigation
            // data, and that page is pushed modally.
            var request = app.Api.State.Requests.Single(r => r.Id == 22);
            var ratePage = app.OnMain(() =>
            {
                var page = new RateRepostPage(new RateRepostNavObject { RepostRequest = request });
                app.MainPage.Navigation.PushModalAsync(new NavigationPage(page));
                return page;
            });
            app.WaitUntil(() => app.TopPage == ratePage, "the rating");

            app.OnMain(() => ratePage.ToolbarItems.Single(t => t.Text == "Skip").Command.Execute(null));
            app.WaitUntil(() => app.TopPage is CampaignsPage && app.Api.State.Ratings.ContainsKey(22), "the skip recorded and the rating closed");
            // Skip stores a null rating. The route's range check lets null through, and the
            // average is only updated for a given number, so the track's count stays 0.
            Assert.Null(app.Api.State.Ratings[22]);
            Assert.Equal(0, request.Track.RatingCount);

            // Because the key for request 22 is stored, any later rating is refused with 409, and
            // the page shows that message.
            app.OnMain(() => ratePage.ViewModel.RateCommand.Execute("5"));
            app.WaitUntil(() => ratePage.ViewModel.Message?.Message == "You have already rated this repost.", "the second rating refused");
        }

        [Fact]
        public void PlayPauseSkipCloseAndTheEndChangeThePlayersState()
        {
            using var app = BootedApp.Start(member: 1);
            var (page, vm) = Browse(app);
            var player = BootedApp.Within(page).OfType<PlayerControl>().Single();
            var audio = Mvx.IoCProvider.Resolve<IAudioService>();
            var item = app.OnMain(() => vm.ListItems.Single(i => i.RepostCampaign.Id == 12));

            // The player stays hidden until something plays. PlayCommand marks the item as loading
            // at once, inside the same main-thread call.
            Assert.False(app.OnMain(() => player.IsVisible));
            app.OnMain(() =>
            {
                vm.PlayCommand.Execute(item);
                Assert.True(item.IsLoading);
            });
            app.WaitUntil(() => item.IsPlaying && player.IsVisible && Named<Image>(player, "PauseImage").IsVisible, "the track playing");
            Assert.Equal("Corner Cypher", Named<Label>(player, "TitleLabel").Text);

            app.OnMain(() => vm.PauseCommand.Execute(item));
            app.WaitUntil(() => item.IsStopped && audio.State == PlayStateEnum.Paused && Named<Image>(player, "PlayImage").IsVisible, "the track paused");
            Tap(app, player, "SkipImage");
            // The range allows for up to a second played before the pause, so one skip from near
            // the start moves the position on by 30 s.
            Assert.InRange(Mvx.IoCProvider.Resolve<IAudioPlayer>().PositionSeconds, 30, 31);

            Tap(app, player, "PlayImage");
            app.WaitUntil(() => audio.State == PlayStateEnum.Playing, "the track playing on");
            // Close ends playback rather than pausing it, hides the player and stops the item.
            Tap(app, player, "Close");
            app.WaitUntil(() => audio.State == PlayStateEnum.Ended && !player.IsVisible && item.IsStopped, "the player closed");

            // Skipping past the track's 201 s ends it at once, before the device would.
            app.OnMain(() => vm.PlayCommand.Execute(item));
            app.WaitUntil(() => audio.State == PlayStateEnum.Playing, "the track playing again");
            app.OnMain(() =>
            {
                // From the start, seven 30 s skips reach 210 s, past the 201 s length, where six
                // reach only 180 s. Ended is checked in the same main-thread call, so the end
                // comes with the seventh tap.
                Enumerable.Range(0, 7).ToList().ForEach(_ => Tap(app, player, "SkipImage"));
                Assert.Equal(PlayStateEnum.Ended, audio.State);
            });

            // Left to play out from its last second, the track ends on its own.
            app.OnMain(() => vm.PlayCommand.Execute(item));
            app.WaitUntil(() => audio.State == PlayStateEnum.Playing, "the track playing once more");
            app.OnMain(() => Mvx.IoCProvider.Resolve<IAudioPlayer>().SeekTo(200));
            app.WaitUntil(() => audio.State == PlayStateEnum.Ended && item.IsStopped, "the track played out");
        }

        private static (CampaignsPage Page, CampaignsViewModel ViewModel) Browse(BootedApp app)
        {
            // The first child of the root page is the campaigns tab. Its list loads
            // asynchronously, so the helper waits for items and for the busy flag to clear.
            var page = app.OnMain(() => (CampaignsPage)app.RootPage.Children[0]);
            app.WaitUntil(() => page.ViewModel.ListItems.Count > 0 && !page.ViewModel.IsBusy, "the campaigns");
            return (page, page.ViewModel);
        }

        /// <summary>Opens the repost page for a campaign as its Repost button does.</summary>
        private static RepostForCampaignPage OpenRepost(BootedApp app, int campaignId)
        {
            var (_, vm) = Browse(app);
            // Runs the list's Repost command directly, without checking CanRepost, then waits for
            // the repost page to finish loading.
            app.OnMain(() => vm.RepostCommand.Execute(vm.ListItems.Single(i => i.RepostCampaign.Id == campaignId)));
            app.WaitUntil(() => app.TopPage is RepostForCampaignPage page && !page.ViewModel.IsBusy, "the repost page");
            return (RepostForCampaignPage)app.TopPage;
        }

        /// <summary>
        /// Reads the list on the main thread, where it is changed.
        /// </summary>
        private static List<int> Ids(BootedApp app, CampaignsViewModel vm)
            => app.OnMain(() => vm.ListItems.Select(i => i.RepostCampaign.Id).ToList());

        private static RepostCampaign Copy(RepostCampaign model, int id)
        {
            var copy = ZendaViaApi.ApiState.Copy<RepostCampaign>(model);
            (copy.Id, copy.Track, copy.ListTime) = (id, model.Track, model.ListTime.AddDays(-id));
            return copy;
        }

        /// <summary>A tap on the element of the player control with that name, where its tap is handled.</summary>
        private static void Tap(BootedApp app, PlayerControl player, string name)
            => app.OnMain(() =>
            {
                // The tap is handled on the image's parent view, which must carry exactly one
                // recognizer, or Single throws. SendTapped then invokes that recognizer as a tap
                // would.
                var target = (View)Named<Image>(player, name).Parent;
                ((TapGestureRecognizer)target.GestureRecognizers.Single()).SendTapped(target);
            });

        /// <summary>
        /// Looks the element up by name in the player control's name scope.
        /// </summary>
        private static T Named<T>(PlayerControl player, string name) where T : Element => player.FindByName<T>(name);
    }
}
