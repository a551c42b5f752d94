/*
 * Exercises the members tab and the repost requests tab of the booted app: browsing and searching
 * members, sending a request, and accepting, rejecting or rating the requests received. Tests sign
 * in as different members of the fake API state and check both the pages and the credits and
 * request states in that state. ShowTab selects a tab by index and OpenModal pushes a page modally
 * in a NavigationPage, and each waits until its page is on top. Pending, sent and refunded amounts
 * are checked against the fixture's starting balances: 250 for member 1 and 90 for member 2.
 */
using System;
using System.Linq;
using MvvmCross;
using Plugin.Badge.Abstractions;
using ValnoTro.Core.Forms.Pages;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels;
using ValnoTro.Tests.Droid;
using Xamarin.Forms;
using Xunit;
using ZendaVia.Web.Api.Models.RepostRequests;
using ZendaVia.Web.Api.Models.Users;

namespace ValnoTro.Tests.Requests
{
    /// <summary>Members and repost requests: browse members, request a repost, answer the requests received.</summary>
    [Collection(Api.AppCollection.Name)]
    public class RequestsTests
    {
        /// <summary>
        /// Tab indexes in the root's order: members third, requests fourth.
        /// </summary>
        private const int MembersTab = 2;
        private const int RequestsTab = 3;

        [Fact]
        public void AMemberSearchNarrowsTheListAndAMemberOpensTheirProfile()
        {
            using var app = BootedApp.Start(member: 1);
            var members = ShowTab<MembersPage>(app, MembersTab).ViewModel;
            // Three members accept requests before any search.
            app.WaitUntil(() => members.ListItems.Count == 3, "the members accepting requests");

            app.OnMain(() =>
            {
                members.SearchText = "techno";
                // The search text must be set before the command runs, since the command reads it.
                members.SearchCommand.Execute(null);
            });
            // Single requires exactly one match.
            app.WaitUntil(() => members.ListItems.Single().User.Name == "Kai Sato", "the search's one match");

            app.OnMain(() => members.OpenProfileCommand.Execute(members.ListItems[0]));
            app.WaitUntil(() => app.TopPage is ProfilePage profile && profile.ViewModel.User?.Name == "Kai Sato", "Kai's profile");
        }

        [Fact]
        public void TheMembersListRefreshesAndLoadsMoreAtItsEnd()
        {
            using var app = BootedApp.Start(member: 1);
            var page = ShowTab<MembersPage>(app, MembersTab);
            app.WaitUntil(() => page.ViewModel.ListItems.Count == 3, "the members accepting requests");
            lock (app.Api.State)
            {
                // Adds 20 members with ids 100 to 119, each made from member 2's record, so 3 + 20
                // = 23 members are listed.
                app.Api.State.Members.AddRange(Enumerable.Range(100, 20).Select(id =>
                {
                    var member = ZendaViaApi.ApiState.Copy<CurrentUserLegacy>(app.Api.State.Member(2));
                    member.Id = id;
                    return member;
                }));
            }

            // The refresh is needed because the list loaded before these members were added.
            app.OnMain(() => page.ViewModel.RefreshCommand.Execute(null));
            app.WaitUntil(() => page.ViewModel.ListItems.Count == 20, "the first page");

            // Scrolling to the end loads the remaining 3 members: 20 + 3 = 23.
            app.OnMain(() => page.FindByName<ListView>("UserListView").ScrollTo(page.ViewModel.ListItems.Last(), ScrollToPosition.End, false));
            app.WaitUntil(() => page.ViewModel.ListItems.Count == 23, "the rest");
        }

        [Fact]
        public void ARequestSentByOneMemberIsPendingForTheOther()
        {
            // Signed in as member 2, who sends the request to member 1.
            using var app = BootedApp.Start(member: 2);
            var members = ShowTab<MembersPage>(app, MembersTab).ViewModel;
            app.WaitUntil(() => members.ListItems.Count == 3, "the members accepting requests");

            app.OnMain(() => members.RequestCommand.Execute(members.ListItems.Single(m => m.User.Name == "Nova Lane")));
            // The request first opens a choice between the sender's 2 tracks.
            app.WaitUntil(() => app.TopPage is SelectTrackPage select && select.ViewModel.ListItems.Count == 2, "Dax's tracks to pick from");
            var tracks = ((SelectTrackPage)app.OnMain(() => app.TopPage)).ViewModel;
            app.OnMain(() => tracks.SelectCommand.Execute(tracks.ListItems.Single(i => i.Track.Id == 202)));
            app.WaitUntil(() => app.TopPage is RequestRepostPage, "the request to confirm");
            var confirm = ((RequestRepostPage)app.OnMain(() => app.TopPage)).ViewModel;

            app.OnMain(() =>
            {
                Assert.Equal(("Corner Cypher", "Follow Nova Lane"), (confirm.TargetName, confirm.FollowText));
                // Comment plus raises the price shown to 12 credits.
                confirm.UseCommentPlus = true;
                confirm.SubmitterMessage = "Fresh cypher for you";
                Assert.Equal("Request for 12 credits", confirm.RequestText);
                confirm.RequestCommand.Execute(null);
            });
            // Sending closes every modal page.
            app.WaitUntil(() => !app.MainPage.Navigation.ModalStack.Any(), "the request page closed");
            // Member 2's 90 credits drop by the 12 charged: 78.
            Assert.Equal(90 - 12, app.Api.State.Member(2).StandardCredits);

            // Nova signs in on this device and comes back to the app: the request waits for her.
            var requests = ShowTab<RepostRequestsPage>(app, RequestsTab);
            app.WaitUntil(() => requests.ViewModel.NoRequests, "Dax's empty list");
            // Member 1 signs in on the same device; leaving and coming back makes the requests tab
            // load member 1's list.
            app.Api.SignInAsync(member: 1).GetAwaiter().GetResult();
            app.LeaveAndReturn();
            // Member 1's list now has the request already in the fixture plus the new one.
            app.WaitUntil(() => requests.ViewModel.ListItems.Count == 2, "the new request in Nova's list");
            var sent = requests.ViewModel.ListItems.Single(i => i.RepostRequest.Submitter.Id == 2 && i.RepostRequest.Track.Id == 202);
            // The message is shown in quotes and the repost pays 9 credits.
            Assert.Equal(("\"Fresh cypher for you\"", true, "Repost +9"), (sent.FormattedSubmitterMessage, sent.IsCommentPlusEligible, sent.RepostText));
            // The tab badge counts both pending requests.
            Assert.Equal("2", app.OnMain(() => (string)requests.GetValue(TabBadge.BadgeTextProperty)));
        }

        /// <summary>
        /// Rows: a reposter who does not accept requests; 9 credits against a price of 10; 5
        /// requests already pending; and with none of these in the way, the e-mail confirmation
        /// message.
        /// </summary>
        [Theory]
        [InlineData(3, 40, 0, "Mira Okafor is not accepting requests")]
        [InlineData(1, 9, 0, "costs 10 credits and you have 9")]
        [InlineData(1, 40, 5, "limit of requests waiting for an answer (5) is reached")]
        [InlineData(1, 40, 0, "confirm your e-mail address")]
        public void ARequestToAMemberNotAcceptingBeyondTheCreditsOrPlanOrUnconfirmedShowsAMessage(int reposter, int credits, int pending, string message)
        {
            // Signed in as member 4 for every row.
            using var app = BootedApp.Start(member: 4);
            lock (app.Api.State)
            {
                app.Api.State.Member(4).StandardCredits = credits;
                // Adds the given number of pending requests from member 4 to member 2, ids from
                // 100, each expiring in a day; with 0, none are added.
                app.Api.State.Requests.AddRange(Enumerable.Range(100, pending).Select(id => new RepostRequest
                {
                    Id = id,
                    Submitter = app.Api.State.Summary(4),
                    Reposter = app.Api.State.Summary(2),
                    ExpiryTime = DateTime.UtcNow.AddDays(1),
                    RepostRequestState = new RepostRequestState { id = 1, text = "Pending" }
                }));
            }

            // The navigation object is built directly, as the page that opens this one would pass
            // it.
            var nav = new RequestRepostNavObject { User = app.Api.State.Summary(reposter), Track = app.Api.State.Tracks.Single(t => t.Id == 401) };
            var confirm = OpenModal(app, () => new RequestRepostPage(nav)).ViewModel;

            app.OnMain(() => confirm.RequestCommand.Execute(null));
            app.WaitUntil(() => confirm.Message != null, "the message");

            Assert.Contains(message, confirm.Message.Message);
            // A refused request leaves the page open.
            Assert.IsType<RequestRepostPage>(app.OnMain(() => app.TopPage));
            Assert.Equal(credits, app.Api.State.Member(4).StandardCredits);
            // Nothing is charged and no request is added: the fixture's 2 requests plus those
            // added above.
            Assert.Equal(2 + pending, app.Api.State.Requests.Count);
        }

        [Fact]
        public void TheIncomingRequestsShowWithTimeLeftMessageCommentPlusResponseRateAndBadge()
        {
            using var app = BootedApp.Start(member: 1);
            var page = ShowTab<RepostRequestsPage>(app, RequestsTab);
            var requests = page.ViewModel;
            app.WaitUntil(() => requests.ListItems.Count == 1, "the pending request");

            var item = requests.ListItems[0];
            Assert.Equal(21, item.RepostRequest.Id);
            // The message is shown in quotes and the request is eligible for comment plus and
            // still running.
            Assert.Equal(("\"Would love this on your page!\"", true, true), (item.FormattedSubmitterMessage, item.IsCommentPlusEligible, item.IsRunning));
            // The time left is given in weeks.
            Assert.Matches(@"^\d+ weeks left$", item.TimeLeftText);
            Assert.Equal(("Your response rate is 95%", true, false), (requests.ResponseRateText, requests.IsAcceptingSubmissions, requests.NoRequests));
            // The badge shows the one pending request.
            Assert.Equal("1", app.OnMain(() => (string)page.GetValue(TabBadge.BadgeTextProperty)));
        }

        [Fact]
        public void AMemberNotAcceptingRequestsSeesTheEmptyListAndOpensTheSettings()
        {
            using var app = BootedApp.Start(member: 3);
            var page = ShowTab<RepostRequestsPage>(app, RequestsTab);
            var requests = page.ViewModel;
            app.WaitUntil(() => requests.NoRequests && !requests.IsAcceptingSubmissions, "the empty list and the notice");
            // No pending requests means no badge text at all, not "0".
            Assert.Null(app.OnMain(() => page.GetValue(TabBadge.BadgeTextProperty)));

            app.OnMain(() => requests.ShowUserSettingsCommand.Execute(null));
            app.WaitUntil(() => app.TopPage is UserSettingsPage, "the profile settings");
        }

        [Fact]
        public void AcceptingMovesTheCreditsWithTheSponsoredFollowsThenTheRatingClosesBothPagesAndTheRequestLeavesTheList()
        {
            using var app = BootedApp.Start(member: 1);
            var requests = ShowTab<RepostRequestsPage>(app, RequestsTab).ViewModel;
            app.WaitUntil(() => requests.ListItems.Count == 1, "the pending request");

            app.OnMain(() => requests.RepostCommand.Execute(requests.ListItems[0]));
            app.WaitUntil(() => app.TopPage is AcceptRepostRequestPage, "the accept page");
            var accept = ((AcceptRepostRequestPage)app.OnMain(() => app.TopPage)).ViewModel;
            // The sponsored follow offer arrives after the page opens, so the test waits for it.
            app.WaitUntil(() => accept.ShowSponsoredFollow, "the sponsored follow offered");
            app.OnMain(() =>
            {
                Assert.Equal(("Repost +9 credits", true, "Follow Kai Sato"), (accept.AcceptText, accept.IsCommentPlusEligible, accept.SponsoredFollowText));
                accept.FollowSponsored = true;
                accept.TrackComment = "Lovely late-night groove";
                // The follow and the comment are chosen before accepting, so both count toward the
                // credits earned.
                accept.AcceptCommand.Execute(null);
            });
            app.WaitUntil(() => app.TopPage is RateRepostPage, "the rating page");

            var request = app.Api.State.Requests.Single(r => r.Id == 21);
            Assert.Equal(("Accepted", "Lovely late-night groove"), (request.RepostRequestState.text, request.TrackComment));
            // Member 1's 250 rises by the repost's 9 and by 2 and 3 more for the extras chosen
            // here; member 2's 90 stays as it was.
            Assert.Equal((250 + 9 + 2 + 3, 90), (app.Api.State.Member(1).StandardCredits, app.Api.State.Member(2).StandardCredits));

            var rate = ((RateRepostPage)app.OnMain(() => app.TopPage)).ViewModel;
            // The rating is passed as a string and stored as the number 8 for request 21.
            app.OnMain(() => rate.RateCommand.Execute("8"));
            // Rating closes both modal pages and empties the list; the badge count goes to null.
            app.WaitUntil(() => !app.MainPage.Navigation.ModalStack.Any() && requests.NoRequests && requests.BadgeCount == null, "the rating and the accept page closed, the list emptied");
            Assert.Equal(8, app.Api.State.Ratings[21]);
        }

        [Theory]
        [InlineData(false, "it is rejected")]
        [InlineData(true, "it is expired")]
        public void ASecondOrLateAnswerIsRefusedWithAMessage(bool expired, string message)
        {
            using var app = BootedApp.Start(member: 1);
            var requests = ShowTab<RepostRequestsPage>(app, RequestsTab).ViewModel;
            app.WaitUntil(() => requests.ListItems.Count == 1, "the pending request");

            // Meanwhile the request is answered on another device, or its time runs out.
            if (expired)
            {
                lock (app.Api.State)
                {
                    // An expiry a second in the past makes the request late without changing its
                    // state.
                    app.Api.State.Requests.Single(r => r.Id == 21).ExpiryTime = DateTime.UtcNow.AddSeconds(-1);
                }
            }
            else
            {
                // Rejected through the data source, outside the page, as another device would do
                // while the list still shows the request.
                Mvx.IoCProvider.Resolve<IRepostRequestDataSource>().RejectRequest(21, new RejectRepostRequest()).GetAwaiter().GetResult();
            }

            app.OnMain(() => requests.RepostCommand.Execute(requests.ListItems[0]));
            app.WaitUntil(() => app.TopPage is AcceptRepostRequestPage, "the accept page");
            var accept = ((AcceptRepostRequestPage)app.OnMain(() => app.TopPage)).ViewModel;
            app.OnMain(() => accept.AcceptCommand.Execute(null));
            // The refused answer closes the accept page and removes the request from the list.
            app.WaitUntil(() => !app.MainPage.Navigation.ModalStack.Any() && requests.NoRequests, "the accept page closed and the list emptied");

            Assert.Contains(message, accept.Message.Message);
            // Member 1 earns nothing, and member 2 gets the 12 credits back in both cases: 90 + 12
            // = 102.
            Assert.Equal((250, 90 + 12), (app.Api.State.Member(1).StandardCredits, app.Api.State.Member(2).StandardCredits));
        }

        [Fact]
        public void RejectingRecordsTheReasonAndHandsTheCreditsBack()
        {
            using var app = BootedApp.Start(member: 1);
            var requests = ShowTab<RepostRequestsPage>(app, RequestsTab).ViewModel;
            app.WaitUntil(() => requests.ListItems.Count == 1, "the pending request");

            app.OnMain(() => requests.RejectCommand.Execute(requests.ListItems[0]));
            app.WaitUntil(() => app.TopPage is RejectRepostRequestPage, "the reject page");
            var reject = ((RejectRepostRequestPage)app.OnMain(() => app.TopPage)).ViewModel;
            app.OnMain(() =>
            {
                Assert.Equal("Late Bus Home", reject.TargetName);
                reject.RejectReason = "Not quite my style";
                // The reason must be set before the command runs, because the reject sends it.
                reject.RejectCommand.Execute(null);
            });
            app.WaitUntil(() => !app.MainPage.Navigation.ModalStack.Any() && requests.NoRequests, "the reject page closed and the list emptied");

            var request = app.Api.State.Requests.Single(r => r.Id == 21);
            Assert.Equal(("Rejected", "Not quite my style"), (request.RepostRequestState.text, request.RejectedReason));
            // Rejecting hands member 2 back the 12 credits: 102.
            Assert.Equal(90 + 12, app.Api.State.Member(2).StandardCredits);
        }

        /// <summary>Selects the root's tab at the index, as a tap on it does, and waits until its page appears.</summary>
        private static T ShowTab<T>(BootedApp app, int index) where T : Page
        {
            // The cast needs the child at the index to be T itself, not a NavigationPage wrapping
            // it.
            var page = app.OnMain(() => (T)app.RootPage.Children[index]);
            app.OnMain(() => app.RootPage.CurrentPage = page);
            // Waits until the selected tab's page is on top.
            app.WaitUntil(() => app.TopPage == page, typeof(T).Name);
            return page;
        }

        /// <summary>Pushes the page in a NavigationPage as a modal, as the page that opens it does, and waits until it shows.</summary>
        private static T OpenModal<T>(BootedApp app, Func<T> page) where T : Page
        {
            // The page is built on the main thread, since it creates UI elements.
            var opened = app.OnMain(page);
            // Wrapped in a NavigationPage before the push, so TopPage can resolve to the page
            // inside it.
            app.OnMain(() => app.MainPage.Navigation.PushModalAsync(new NavigationPage(opened)));
            app.WaitUntil(() => app.TopPage == opened, typeof(T).Name);
            return opened;
        }
    }
}
