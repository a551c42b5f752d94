/*
 * Covers the profile tab, the credits shop, the settings and the profile settings by driving their
 * view models on the main thread and checking the fake API state. The private helpers select a tab
 * or open a page, then wait until it is on top and loaded. ShowShop also asserts the starting
 * balance of 250 credits that the purchase tests add to. PaidStore replaces the app service's
 * billing client, so a purchase completes and its receipt can be queried again the way a restore
 * would.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Billing;
using MvvmCross;
using ValnoTro.Core.Forms.Pages;
using ValnoTro.Core.Standard.Controls;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Helpers;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.Statics;
using ValnoTro.Core.Standard.ViewModels;
using ValnoTro.Droid.Services;
using ValnoTro.Tests.Api;
using ValnoTro.Tests.Droid;
using Xamarin.Forms;
using Xunit;
using ZendaVia.Web.Api.Models.Users;
using ZendaVia.Web.Api.Models.RepostRequests;
using ZendaViaApi;

namespace ValnoTro.Tests.Profile
{
    /// <summary>The profile, the credits shop, the settings and the profile settings, as the member uses them.</summary>
    [Collection(AppCollection.Name)]
    public class ProfileShopSettingsTests
    {
        [Fact]
        public void TheProfileShowsTheMemberAndTheirRepostsLoadsMoreAtTheEndAndRemovesOne()
        {
            using var app = BootedApp.Start(member: 1);
            var state = app.Api.State;
            lock (state)
            {
                // Adds 24 accepted reposts with ids 100 to 123, each a minute older than the one
                // before, so id 100 is the newest and 123 the oldest.
                for (var i = 0; i < 24; i++)
                {
                    // Each new request starts from request 21 and then gets its own id, time and
                    // state.
                    var repost = ApiState.Copy<RepostRequest>(state.Requests.Single(r => r.Id == 21));
                    repost.Id = 100 + i;
                    repost.LastModified = DateTime.UtcNow.AddMinutes(-i);
                    repost.RepostRequestState = new RepostRequestState { id = 2, text = "Accepted" };
                    state.Requests.Add(repost);
                }
            }

            var page = ShowTab<ProfilePage>(app);
            var viewModel = app.OnMain(() => page.ViewModel);
            // The first page holds 20 items; waiting on IsBusy as well makes sure the load has
            // finished.
            app.WaitUntil(() => viewModel.ListItems.Count == 20 && !viewModel.IsBusy, "the member and the first page of reposts");
            Assert.Equal("Nova Lane", viewModel.User.Name);
            Assert.True(viewModel.IsOwnProfile);
            Assert.Equal("You earn 10 credits for each repost you make", viewModel.CreditEarningText);
            // The list is newest first, so id 100, stamped now, leads.
            Assert.Equal(100, viewModel.ListItems[0].RepostRequest.Id);

            // Scrolling to the last item without animation reaches the list's end, which loads the
            // next page: 20 + 4 = 24.
            app.OnMain(() => page.FindByName<ListView>("RepostListView").ScrollTo(viewModel.ListItems.Last(), ScrollToPosition.End, false));
            app.WaitUntil(() => viewModel.ListItems.Count == 24, "the reposts at the end of the list");

            // Index 3 of the newest-first list is id 103, the request checked after the removal.
            var item = viewModel.ListItems[3];
            Assert.True(item.CanRemove);
            app.OnMain(() => viewModel.RemoveCommand.Execute(item));
            app.WaitUntil(() => !viewModel.ListItems.Contains(item), "the repost removed");
            lock (state)
            {
                Assert.Equal("Removed", state.Requests.Single(r => r.Id == 103).RepostRequestState.text);
            }
        }

        [Fact]
        public async Task OnlyTheRepostersOwnRepostCanBeRemoved()
        {
            using var app = BootedApp.Start(member: 1);

            // Called straight through the data source while signed in as member 1, bypassing the
            // page, so the API itself must refuse.
            var refusal = await Assert.ThrowsAsync<ApiException>(() => Mvx.IoCProvider.Resolve<IUserDataSource>().RemoveRepostAsync(4, 22));

            Assert.Equal("You can only remove your own reposts.", refusal.Message);
            // The refused removal leaves request 22's state unchanged.
            Assert.Equal("Accepted", app.Api.State.Requests.Single(r => r.Id == 22).RepostRequestState.text);
        }

        [Fact]
        public void APackTheStoreLeavesUnpaidAddsNoCreditsAndTheMemberIsTold()
        {
            using var app = BootedApp.Start(member: 1);
            var viewModel = ShowShop(app);

            // The default billing client leaves the pack unpaid, so only a message follows.
            app.OnMain(() => viewModel.BuyCommand.Execute(viewModel.ListItems[1]));

            app.WaitUntil(() => viewModel.Message != null, "the member told");
            Assert.Equal("Purchase not completed", viewModel.Message.Title);
            Assert.Equal(250, app.Api.State.Member(1).StandardCredits);
            // No purchase reaches the API, so the balance stays at the 250 that ShowShop asserted.
            Assert.Empty(app.Api.State.IapPurchases);
        }

        [Fact]
        public async Task APackTheStoreWasPaidForIsCreditedOnce()
        {
            using var app = BootedApp.Start(member: 1);
            var store = new PaidStore();
            ((AndroidAppService)Mvx.IoCProvider.Resolve<IAppService>()).Billing = store;
            var viewModel = ShowShop(app);

            app.OnMain(() => viewModel.BuyCommand.Execute(viewModel.ListItems[1]));

            // The second pack adds 300 credits: 250 + 300 = 550.
            app.WaitUntil(() => viewModel.CreditsText == "550 Credits", "the credits shown");
            Assert.Equal("Thank you", viewModel.Message.Title);
            Assert.Equal(550, app.Api.State.Member(1).StandardCredits);

            // The same receipt again, as a restore hands it, credits nothing more.
            var receipt = (await Mvx.IoCProvider.Resolve<IAppService>().RestorePurchasesAsync()).Single();
            // Sending the receipt a second time must leave the balance at 550.
            await Mvx.IoCProvider.Resolve<IAccountDataSource>().CreateIapPurchaseAsync(receipt);
            Assert.Equal(550, app.Api.State.Member(1).StandardCredits);
        }

        [Fact]
        public void TheShopOpensAndClosesTheReferralInfoAndOpensTheMembersProfile()
        {
            using var app = BootedApp.Start(member: 1);
            var viewModel = ShowShop(app);
            Assert.Equal("NOVA10", viewModel.User.ReferralCode);
            Assert.Equal("Artist plan, renews 1 Jan 2030", viewModel.SubscriptionText);

            app.OnMain(() => viewModel.ReferralInfoCommand.Execute(null));
            // The referral info opens on top of the shop and its close command returns to the
            // shop.
            app.WaitUntil(() => app.TopPage is ReferralInfoPage, "the referral info");
            app.OnMain(() => ((ReferralInfoPage)app.TopPage).ViewModel.CloseCommand.Execute(null));
            app.WaitUntil(() => app.TopPage is ShopCreditsPage, "the referral info closed");

            app.OnMain(() => viewModel.ViewProfileCommand.Execute(null));
            // Waits until the profile on top has loaded member 1, not just until a profile page
            // appears.
            app.WaitUntil(() => app.TopPage is ProfilePage profile && profile.ViewModel.User?.Id == 1, "the member's profile");
            Assert.True(app.OnMain(() => ((ProfilePage)app.TopPage).ViewModel.IsOwnProfile));
        }

        [Fact]
        public void TheGettingStartedGuideOpensAndLoadsAtItsAddressOnTheSite()
        {
            using var app = BootedApp.Start(member: 1);
            // Points the site address at the test API, so the guide's page loads from a server the
            // test controls.
            ApiSettings.SiteUrl = ApiSettings.BaseUrl;
            var settings = OpenSettings(app);
            WebNavigatedEventArgs loaded = null;

            app.OnMain(() =>
            {
                ((NavigationPage)app.TopPage.Parent).Pushed += (sender, e) => ((WebViewerPage)e.Page).FindByName<CustomWebView>("WebView").Navigated += (_, n) => loaded = n;
                settings.GettingStartedCommand.Execute(null);
            });

            app.WaitUntil(() => loaded != null, "the guide");
            // Both the full address and a successful load are checked in one tuple.
            Assert.Equal((ApiSettings.BaseUrl + "/blog/getting-started-with-repostexchange", WebNavigationResult.Success), (loaded.Url, loaded.Result));
        }

        [Fact]
        public void LoggingOutForgetsTheSessionAndShowsTheLoginOverTheFirstTabEachTime()
        {
            using var app = BootedApp.Start(member: 1);
            // Runs twice to show that logging out still works after signing in again.
            for (var time = 1; time <= 2; time++)
            {
                var requests = ShowTab<RepostRequestsPage>(app).ViewModel;
                // The requests tab loads first, so the logout has loaded data to forget.
                app.WaitUntil(() => requests.ListItems.Count == 1 && !requests.IsBusy, "the requests");
                var settings = OpenSettings(app);

                app.OnMain(() => settings.LogOutCommand.Execute(null));

                app.WaitUntil(() => app.TopPage is LoginPage, "the login");
                // Both the token and the stored member are cleared.
                Assert.Null(SettingsStorage.Token);
                Assert.Null(SettingsStorage.User);
                Assert.Same(app.RootPage.Children[0], app.OnMain(() => app.RootPage.CurrentPage));
                // After the logout no tab may load anything behind the login.
                app.AssertTabsLoadedNothing();

                // Signing in again returns to the first tab, and the next round starts from there.
                app.OnMain(() => ((LoginPage)app.TopPage).ViewModel.SoundcloudLoginCommand.Execute(null));
                app.WaitUntil(() => app.TopPage is CampaignsPage, "signed in again");
            }
        }

        [Fact]
        public void ProfileSettingsAreSavedAndReadBackAndAnUnconfirmedAddressIsTold()
        {
            using var app = BootedApp.Start(member: 1);
            var viewModel = OpenProfileSettings(app);
            app.OnMain(() =>
            {
                // The first two switches are set through the controls, so their bindings write
                // AcceptingSubmissions and DirectRequestGenreMatching.
                var switches = BootedApp.Within(app.TopPage).OfType<CustomSwitch>().ToList();
                switches[0].IsToggled = false;
                switches[1].IsToggled = true;
                viewModel.CurrentUser.EmailOptions = new EmailOptions { RepostAccepted = false };
                viewModel.CurrentUser.PushOptions = new PushOptions { NewRepostRequest = false };
                viewModel.Email = "nova@new.example";
                // Saving closes the page, which the next wait checks.
                viewModel.SaveCommand.Execute(null);
            });
            app.WaitUntil(() => !(app.TopPage is UserSettingsPage), "the profile settings closed");

            // Reopening the page reads the saved values back from the API.
            viewModel = OpenProfileSettings(app);
            var user = viewModel.CurrentUser;
            Assert.False(user.AcceptingSubmissions);
            Assert.True(user.DirectRequestGenreMatching);
            Assert.False(user.EmailOptions.RepostAccepted);
            Assert.False(user.PushOptions.NewRepostRequest);
            Assert.Equal("nova@new.example", viewModel.Email);
            // The new address is not confirmed yet, so its notice is visible.
            Assert.True(app.OnMain(() => BootedApp.Within(app.TopPage).OfType<Label>().Single(l => l.Text == "Email not verified").IsVisible));

            // Keys recorded before the resend, so a new confirmation token can be told apart from
            // earlier ones.
            var tokensSent = app.Api.State.ConfirmationTokens.Keys.ToList();
            app.OnMain(() => viewModel.ResendConfirmationCommand.Execute(null));
            app.WaitUntil(() => viewModel.Message?.Title == "Confirmation sent", "the confirmation sent again");
            // Afterwards exactly one token belongs to member 1, and its key was not among the keys
            // before the resend.
            Assert.DoesNotContain(app.Api.State.ConfirmationTokens.Single(t => t.Value == 1).Key, tokensSent);
        }

        private static T ShowTab<T>(BootedApp app) where T : Page
        {
            var page = app.OnMain(() =>
            {
                // Finds the tab whose page is T, unwrapping a NavigationPage; Single throws if no
                // tab or more than one matches.
                var tab = app.RootPage.Children.Single(c => ((c as NavigationPage)?.RootPage ?? c) is T);
                app.RootPage.CurrentPage = tab;
                return (T)((tab as NavigationPage)?.RootPage ?? tab);
            });
            // Selecting the tab is not enough: the wait holds until its page is the top page.
            app.WaitUntil(() => app.TopPage == page, typeof(T).Name);
            return page;
        }

        private static ShopCreditsViewModel ShowShop(BootedApp app)
        {
            var viewModel = app.OnMain(() => ShowTab<ShopCreditsPage>(app).ViewModel);
            // The shop is ready only when its 3 packs, the member and the end of loading are all
            // there.
            app.WaitUntil(() => viewModel.ListItems.Count == 3 && viewModel.User != null && !viewModel.IsBusy, "the credits and the packs");
            // The purchase tests compute their expected balances from this 250.
            Assert.Equal("250 Credits", viewModel.CreditsText);
            return viewModel;
        }

        private static SettingsViewModel OpenSettings(BootedApp app)
        {
            app.OnMain(() => app.RootPage.ViewModel.SettingsCommand.Execute(null));
            // The settings page opens on top, so its view model is read from the top page.
            app.WaitUntil(() => app.TopPage is SettingsPage, "the settings");
            return app.OnMain(() => ((SettingsPage)app.TopPage).ViewModel);
        }

        private static UserSettingsViewModel OpenProfileSettings(BootedApp app)
        {
            var settings = OpenSettings(app);
            app.OnMain(() => settings.ProfileSettingsCommand.Execute(null));
            // Waits for the member to load and for loading to end, so later reads of CurrentUser
            // see saved values.
            app.WaitUntil(() => app.TopPage is UserSettingsPage page && page.ViewModel.CurrentUser != null && !page.ViewModel.IsBusy, "the profile settings");
            return app.OnMain(() => ((UserSettingsPage)app.TopPage).ViewModel);
        }

        /// <summary>The store as if the member paid: only the tests make it so.</summary>
        private sealed class PaidStore : BillingClient
        {
            /// <summary>
            /// Filled by the purchase flow and returned as is by the query, so a restore returns
            /// every purchase made here.
            /// </summary>
            private readonly List<StorePurchase> _purchases = new List<StorePurchase>();

            public override Task<StorePurchase> LaunchPurchaseFlowAsync(Activity activity, string sku)
            {
                // Each purchase gets a fresh order id with the "GPA." prefix, a fresh purchase
                // token and the requested sku.
                var purchase = new StorePurchase { OrderId = "GPA." + Guid.NewGuid(), PurchaseToken = Guid.NewGuid().ToString(), Sku = sku };
                _purchases.Add(purchase);
                return Task.FromResult(purchase);
            }

            public override Task<IList<StorePurchase>> QueryPurchasesAsync() => Task.FromResult<IList<StorePurchase>>(_purchases);
        }
    }
}
