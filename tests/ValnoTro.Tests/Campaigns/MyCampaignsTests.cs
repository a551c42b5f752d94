/*
 * Drives the booted app through the member's campaigns screens as a user would, then checks both
 * what the screens show and what the API fixture's state recorded. Each test boots a fresh app
 * with BootedApp.Start, signed in as a numbered member. The helpers then switch tabs, open pages
 * from the campaign list and run commands on the main thread, waiting each time until the top page
 * or view model settles. Reads of the balance and the bulk insert of campaigns take a lock on
 * app.Api.State. Tests in the App collection run one boot at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ValnoTro.Core.Forms.Pages;
using ValnoTro.Core.Forms.Views;
using ValnoTro.Core.Standard.Models;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels;
using ValnoTro.Core.Standard.ViewModels.Base;
using ValnoTro.Tests.Api;
using ValnoTro.Tests.Droid;
using Xamarin.Forms;
using Xunit;
using ZendaVia.Web.Api.Models.RepostCampaigns;
using ZendaVia.Web.Api.Models.Shared;

namespace ValnoTro.Tests.Campaigns
{
    /// <summary>The member's own campaigns: listing, starting, editing, stopping, resuming and boosting them.</summary>
    [Collection(AppCollection.Name)]
    public class MyCampaignsTests
    {
        [Fact]
        public void TheListShowsEachCampaignsStateBudgetAndNextStepsAndLoadsMoreAtTheEnd()
        {
            using var app = BootedApp.Start(member: 1);
            var page = ShowMyCampaigns(app);
            // The wait shows that member 1 starts with exactly one campaign, so ListItems[0] below
            // is that campaign.
            app.WaitUntil(() => page.ViewModel.ListItems.Count == 1, "the member's campaign");

            // Within walks the cell's view and all its logical descendants, so labels holds the
            // text of every label in the row, however deeply nested.
            var labels = BootedApp.Within(Cell(page, page.ViewModel.ListItems[0]).View).OfType<Label>().Select(l => l.Text);
            Assert.Contains("Active", labels);
            Assert.Contains("160 credits left", labels);
            // Assert.Equal compares the keys as a sequence, so the Actions dictionary must
            // enumerate its steps in this button order, not just contain them.
            Assert.Equal(new[] { "Edit", "Free Boost (4 left)", "Stop" }, page.ViewModel.ListItems[0].Actions.Keys);

            // Locks the same object that Credits locks, so the 25 additions are not read
            // half-done.
            lock (app.Api.State)
            {
                // Adds ids 100 to 124, all finished and worth 10 credits each. With the original
                // campaign that makes 26 for member 1, which is more than one page.
                app.Api.State.Campaigns.AddRange(Enumerable.Range(100, 25).Select(id => new RepostCampaign
                {
                    Id = id,
                    Submitter = app.Api.State.Summary(1),
                    Track = app.Api.State.Tracks[0],
                    Created = DateTime.UtcNow,
                    CreditAmount = new CreditAmount { RepostCredits = 10 },
                    RepostCampaignState = new RepostCampaignState { id = 3, text = "Finished" }
                }));
            }

            // A refresh is needed because the list does not pick up the inserted campaigns by
            // itself.
            app.OnMain(() => page.ViewModel.RefreshCommand.Execute(null));
            // Requiring IsRefreshing to be false keeps the count from being read mid-refresh. Only
            // 20 of the 26 campaigns arrive, so the first load stops at 20.
            app.WaitUntil(() => page.ViewModel.ListItems.Count == 20 && !page.ViewModel.IsRefreshing, "the first page");
            // The head of the refreshed list is one of the finished campaigns, which offer no
            // Manage button.
            Assert.False(page.ViewModel.ListItems[0].CanManage);

            // Scrolling the last loaded item into view makes the list fetch the rest: 20 + 6 = 26.
            app.OnMain(() => ListView(page).ScrollTo(page.ViewModel.ListItems.Last(), ScrollToPosition.End, false));
            app.WaitUntil(() => page.ViewModel.ListItems.Count == 26, "the rest at the end");
        }

        [Fact]
        public void StartingFromATrackReservesTheBudgetAndListsTheCampaignUnlessCreditsAreTooFew()
        {
            using var app = BootedApp.Start(member: 1);
            var page = ShowMyCampaigns(app);
            var configure = StartFromTrack(app, page, 102);
            // The text shows member 1's balance of 250 before any budget is reserved.
            app.WaitUntil(() => configure.ViewModel.BudgetText == "Budget in credits (you have 250)", "the balance");

            // 300 exceeds the 250 balance, so the start is refused with a message and the settings
            // page stays open.
            app.OnMain(() => configure.ViewModel.MaxStandardCreditSpend = 300);
            Run(app, configure.ViewModel, configure.ViewModel.StartCampaignCommand);
            Assert.Equal("You don't have enough credits for this budget: you have 250.", configure.ViewModel.Message.Message);

            app.OnMain(() => configure.ViewModel.MaxStandardCreditSpend = 100);
            // Run is not used here because a successful start closes the page, so the wait is on
            // navigation instead.
            app.OnMain(() => configure.ViewModel.StartCampaignCommand.Execute(null));
            // After a start the app returns to the track picker, and the back press at the next
            // step returns to the list.
            app.WaitUntil(() => app.TopPage is SelectTrackPage, "the settings closed");
            app.OnMain(() => app.Activity.OnBackPressed());
            app.WaitUntil(() => page.ViewModel.ListItems.Any(i => i.Track.Id == 102), "the new campaign listed");
            var started = page.ViewModel.ListItems.Single(i => i.Track.Id == 102).RepostCampaign;
            // The whole budget is reserved up front, so the maximum and the amount left are both
            // 100, and 250 - 100 = 150 remains.
            Assert.Equal((100, 100, "Active"), (started.MaxStandardCreditSpend, started.StandardCreditSpendLeft, started.RepostCampaignState.text));
            Assert.Equal(150, Credits(app, 1));
        }

        /// <summary>Member 2's Free plan runs one campaign, which runs already; member 3's allows a budget of 500.</summary>
        [Theory]
        [InlineData(2, 201, 50, "Your plan's limit of active campaigns (1) is reached.")]
        [InlineData(3, 301, 501, "Your plan allows a budget of at most 500 credits.")]
        public void StartingBeyondThePlansActiveCampaignsOrBudgetShowsAMessage(int member, int track, int budget, string message)
        {
            using var app = BootedApp.Start(member);
            // The balance is read before the attempt so that the last assertion can show a refusal
            // charges nothing.
            var credits = Credits(app, member);
            var configure = StartFromTrack(app, ShowMyCampaigns(app), track);
            app.WaitUntil(() => configure.ViewModel.BudgetText == $"Budget in credits (you have {credits})", "the balance");

            app.OnMain(() => configure.ViewModel.MaxStandardCreditSpend = budget);
            Run(app, configure.ViewModel, configure.ViewModel.StartCampaignCommand);
            // The null-conditional makes a missing message compare as null and fail clearly,
            // rather than throw.
            Assert.Equal(message, configure.ViewModel.Message?.Message);
            Assert.Equal(credits, Credits(app, member));
        }

        [Theory]
        [InlineData(2, false)]
        [InlineData(1, true)]
        public void CustomRulesAreSavedOnlyWhereThePlanAllowsThem(int member, bool allowed)
        {
            using var app = BootedApp.Start(member);
            var page = ShowMyCampaigns(app);
            var edit = Manage<EditCampaignPage>(app, page);
            // AllowCustom only matches the expected value once the member's plan has loaded, and
            // not being busy means the load has finished.
            app.WaitUntil(() => edit.ViewModel.AllowCustom == allowed && !edit.ViewModel.IsBusy, "the member's plan");

            // All four custom rules are set in one main-thread call before the save.
            app.OnMain(() =>
            {
                edit.ViewModel.UseCommentPlus = true;
                edit.ViewModel.UseMaxFollowers = true;
                edit.ViewModel.MaxFollowers = 5000;
                edit.ViewModel.SelectedGenreOption = CampaignRules.TargetGenre;
            });
            Run(app, edit.ViewModel, edit.ViewModel.EditCampaignCommand);

            // The saved campaign is read from the API state to check what was actually stored, not
            // what the page shows.
            var campaign = app.Api.State.Campaigns.Single(c => c.Id == edit.ViewModel.RepostCampaign.Id);
            Assert.Equal(allowed, campaign.EnableIncentivisedCommentRules);
            // A refused save leaves MaxReposterFollowers null rather than 5000.
            Assert.Equal(allowed ? 5000 : null, campaign.MaxReposterFollowers);
            Assert.Equal(allowed, campaign.RequireGenreMatch);
            Assert.Equal(allowed ? null : "Custom campaign rules need an Artist Plan.", edit.ViewModel.Message?.Message);
            // The expression parses as (TopPage is EditCampaignPage) != allowed. When the rules
            // are allowed, the edit page must close; when they are refused, it must still be on
            // top.
            app.WaitUntil(() => app.TopPage is EditCampaignPage != allowed, "the edit page closed once saved");
        }

        [Fact]
        public void StoppingReturnsTheUnspentBudgetAndResumingReservesANewOne()
        {
            using var app = BootedApp.Start(member: 1);
            var page = ShowMyCampaigns(app);
            app.WaitUntil(() => page.ViewModel.ListItems.Count == 1, "the member's campaign");

            app.OnMain(() => page.ViewModel.ListItems[0].Actions["Stop"].Execute(null));
            app.WaitUntil(() => app.TopPage is StopCampaignPage, "the stop page");
            var stop = (StopCampaignPage)app.OnMain(() => app.TopPage);
            // This is the same 160 shown in the list row at the start.
            Assert.Equal("Left to spend: 160 credits", stop.ViewModel.BudgetRemainingText);
            app.OnMain(() => stop.ViewModel.StopCampaignCommand.Execute(null));
            // Once stopped, the campaign offers only Resume, so the key sequence is just that.
            app.WaitUntil(() => app.TopPage is MeCampaignsPage && page.ViewModel.ListItems[0].Actions.Keys.SequenceEqual(new[] { "Resume" }), "the campaign stopped");
            // The unspent 160 goes back to the balance: 250 + 160 = 410.
            Assert.Equal(410, Credits(app, 1));

            // For a stopped campaign, the first step behind the Manage button opens the settings
            // page that starts it again.
            var configure = Manage<ConfigureCampaignPage>(app, page);
            app.OnMain(() => configure.ViewModel.MaxStandardCreditSpend = 100);
            app.OnMain(() => configure.ViewModel.StartCampaignCommand.Execute(null));
            app.WaitUntil(() => page.ViewModel.ListItems[0].RepostCampaign.RepostCampaignState.text == "Active", "the campaign running again");
            // The resumed campaign is checked as an (Id, MaxStandardCreditSpend,
            // StandardCreditSpendLeft) tuple. Its amount left is the new budget of 100.
            Assert.Equal((11, 140, 100), (page.ViewModel.ListItems[0].RepostCampaign.Id, page.ViewModel.ListItems[0].RepostCampaign.MaxStandardCreditSpend,
                page.ViewModel.ListItems[0].RepostCampaign.StandardCreditSpendLeft));
            // The new budget is reserved again: 410 - 100 = 310.
            Assert.Equal(310, Credits(app, 1));
        }

        [Fact]
        public void ABoostIsPaidWithCreditsWhileTheBalanceCoversIt()
        {
            using var app = BootedApp.Start(member: 2);
            var page = ShowMyCampaigns(app);
            app.WaitUntil(() => page.ViewModel.ListItems.Count == 1, "the member's campaign");

            var boost = Open<BoostCampaignPage>(app, page, "Boost");
            // CanBoost stays false until the cost has loaded, so waiting on it also waits for the
            // cost.
            app.WaitUntil(() => boost.ViewModel.CanBoost, "the boost's cost");
            Assert.Equal(60, boost.ViewModel.BoostCost);
            app.OnMain(() => boost.ViewModel.BoostCampaignCommand.Execute(null));
            app.WaitUntil(() => app.TopPage is MeCampaignsPage && page.ViewModel.ListItems[0].RepostCampaign.Boosted, "the campaign boosted");
            // After paying 60 credits the balance is 30, which is below the cost of a second
            // boost.
            Assert.Equal(30, Credits(app, 2));

            boost = Open<BoostCampaignPage>(app, page, "Boost");
            // Waiting for the cost text and an idle view model keeps CanBoost from being read
            // before the load completes.
            app.WaitUntil(() => !boost.ViewModel.IsBusy && boost.ViewModel.BoostText == "Boost for 60 credits", "the boost's cost");
            Assert.False(boost.ViewModel.CanBoost);
            // The command is run even though CanBoost is false, to check that it refuses with a
            // message and charges nothing.
            Run(app, boost.ViewModel, boost.ViewModel.BoostCampaignCommand);
            Assert.Equal("A boost costs 60 credits and you have 30.", boost.ViewModel.Message.Message);
            Assert.Equal(30, Credits(app, 2));
        }

        [Fact]
        public void AFreeBoostUsesOneOfTheCampaignsFreeBoosts()
        {
            using var app = BootedApp.Start(member: 1);
            var page = ShowMyCampaigns(app);
            app.WaitUntil(() => page.ViewModel.ListItems.Count == 1, "the member's campaign");

            var boost = Open<FreeBoostCampaignPage>(app, page, "Free Boost (4 left)");
            app.OnMain(() => boost.ViewModel.BoostCampaignCommand.Execute(null));

            // The step's key carries the count, so the free boost shows up as the key changing
            // from 4 left to 3 left.
            app.WaitUntil(() => page.ViewModel.ListItems[0].Actions.ContainsKey("Free Boost (3 left)"), "a free boost used");
            Assert.True(page.ViewModel.ListItems[0].RepostCampaign.Boosted);
            // The balance stays at 250, and the single recorded boost has the source Free.
            Assert.Equal((250, "Free"), (Credits(app, 1), app.Api.State.Boosts.Single().BoostSource.text));
        }

        [Fact]
        public void PickingForARequestOffersOnlyWhatTheMemberMayBeAskedFor()
        {
            using var app = BootedApp.Start(member: 1);
            // Tab index 2 is the members tab.
            app.OnMain(() => app.RootPage.CurrentPage = app.RootPage.Children[2]);
            app.WaitUntil(() => app.TopPage is MembersPage, "the members");
            var members = (MembersPage)app.OnMain(() => app.TopPage);
            var theo = app.Api.State.Summary(4);

            // The request is sent through MessagingCenter with the members view model as sender,
            // the same route the members page's own message takes.
            app.OnMain(() => MessagingCenter.Send(members.ViewModel, "ShowRequestRepost", new SelectNavObject { SelectionFor = SelectionForEnum.Requested, User = theo }));
            // Exactly two tracks are offered for the request.
            app.WaitUntil(() => app.TopPage is SelectTrackPage select && select.ViewModel.ListItems.Count == 2, "the member's tracks");
            var tracks = (SelectTrackPage)app.OnMain(() => app.TopPage);
            var items = tracks.ViewModel.ListItems.ToDictionary(i => i.Track.Id);
            // Track 102 stays listed but cannot be selected, and its reason is given.
            Assert.Equal((true, "Reposted already"), (items[102].CantSelect, items[102].InvalidReason));
            Assert.False(items[101].CantSelect);
            // The title belongs to the page that hosts the track picker, not to the picker itself.
            Assert.Equal("Request from Theo Brandt", app.OnMain(() => ((Page)tracks.Parent).Title));

            app.OnMain(() => tracks.ViewModel.SelectCommand.Execute(items[101]));
            app.WaitUntil(() => app.TopPage is RequestRepostPage, "the request to confirm");
        }

        private static MeCampaignsPage ShowMyCampaigns(BootedApp app)
        {
            // Tab index 1 is the member's campaigns tab.
            app.OnMain(() => app.RootPage.CurrentPage = app.RootPage.Children[1]);
            app.WaitUntil(() => app.TopPage is MeCampaignsPage, "the member's campaigns");
            return (MeCampaignsPage)app.OnMain(() => app.TopPage);
        }

        /// <summary>Starts a campaign as the list's Start button does, for the member's track, and returns its settings page.</summary>
        private static ConfigureCampaignPage StartFromTrack(BootedApp app, MeCampaignsPage page, int track)
        {
            app.OnMain(() => page.ViewModel.StartCommand.Execute(null));
            // The wait covers the specific track, not just the page, because the picker fills its
            // list after it appears.
            app.WaitUntil(() => app.TopPage is SelectTrackPage select && select.ViewModel.ListItems.Any(i => i.Track.Id == track), "the member's tracks");
            var tracks = (SelectTrackPage)app.OnMain(() => app.TopPage);
            app.OnMain(() => tracks.ViewModel.SelectCommand.Execute(tracks.ViewModel.ListItems.Single(i => i.Track.Id == track)));
            app.WaitUntil(() => app.TopPage is ConfigureCampaignPage, "the campaign's settings");
            return (ConfigureCampaignPage)app.OnMain(() => app.TopPage);
        }

        /// <summary>Presses the first campaign's Manage button and takes the first step offered, which opens the page.</summary>
        private static TPage Manage<TPage>(BootedApp app, MeCampaignsPage page) where TPage : Page
        {
            app.WaitUntil(() => page.ViewModel.ListItems.Any(), "the member's campaigns");
            // Single also asserts that the row has exactly one button.
            var manage = BootedApp.Within(Cell(page, page.ViewModel.ListItems[0]).View).OfType<Button>().Single();
            // The tap goes through IButtonController.SendClicked, so the button's own Clicked
            // handling runs as on a real press.
            app.OnMain(() => ((IButtonController)manage).SendClicked());
            app.WaitUntil(() => app.TopPage is TPage, typeof(TPage).Name);
            return (TPage)app.OnMain(() => app.TopPage);
        }

        /// <summary>Takes the named step offered for the first campaign.</summary>
        private static TPage Open<TPage>(BootedApp app, MeCampaignsPage page, string step) where TPage : Page
        {
            // Actions maps each step's button text to the command behind it.
            app.OnMain(() => page.ViewModel.ListItems[0].Actions[step].Execute(null));
            app.WaitUntil(() => app.TopPage is TPage, typeof(TPage).Name);
            return (TPage)app.OnMain(() => app.TopPage);
        }

        /// <summary>Runs the command as the page's button does, and waits until its call to the API is done.</summary>
        private static void Run(BootedApp app, BaseViewModel viewModel, ICommand command)
        {
            app.OnMain(() => command.Execute(null));
            app.WaitUntil(() => !viewModel.IsBusy, "the call done");
        }

        /// <summary>
        /// Looks the list up by its name in the page's XAML.
        /// </summary>
        private static ListView ListView(MeCampaignsPage page) => page.FindByName<ListView>("CampaignListView");

        private static CampaignListViewCell Cell(MeCampaignsPage page, object item)
        {
            // TemplatedItems gives the realised cells. GetGlobalIndexOfItem maps the bound item to
            // its cell's index.
            var cells = ((ITemplatedItemsView<Cell>)ListView(page)).TemplatedItems;
            return (CampaignListViewCell)cells[cells.GetGlobalIndexOfItem(item)];
        }

        private static int Credits(BootedApp app, int member)
        {
            // Takes the same lock as the bulk insert, so the balance is not read while the state
            // changes.
            lock (app.Api.State)
            {
                return app.Api.State.Member(member).StandardCredits;
            }
        }
    }
}
