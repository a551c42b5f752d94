/*
 * xUnit tests that drive a started app through sign-in and onboarding, and check both the app's
 * side and the fake API's side. Each test starts a BootedApp and runs commands or MessagingCenter
 * messages on the main thread with app.OnMain. It then waits with app.WaitUntil for the expected
 * page. Finally it asserts on the navigation and modal stacks, on SettingsStorage and on
 * app.Api.State. Every test is in the same xUnit collection, so they run one at a time rather than
 * in parallel.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ValnoTro.Core.Forms.Pages;
using ValnoTro.Core.Standard.Statics;
using ValnoTro.Core.Standard.ViewModels;
using ValnoTro.Tests.Api;
using ValnoTro.Tests.Droid;
using Xamarin.Forms;
using Xunit;

namespace ValnoTro.Tests.SignIn
{
    /// <summary>Sign-in with SoundCloud, then the onboarding: e-mail confirmation, genres and the walkthrough.</summary>
    [Collection(AppCollection.Name)]
    public class SignInTests
    {
        [Fact]
        public void SignInFromTheLoginButtonReachesTheTabsWithTheMemberLoaded()
        {
            using var app = BootedApp.Start();

            // The cast expects a freshly started app with no member to show the login at the top.
            app.OnMain(() => ((LoginPage)app.TopPage).ViewModel.SoundcloudLoginCommand.Execute(null));

            app.WaitUntil(() => app.TopPage is CampaignsPage, "the login closed on the tabs");
            // An empty modal stack shows the login was removed, not just covered by the tabs.
            Assert.Empty(app.OnMain(() => app.MainPage.Navigation.ModalStack));
            Assert.Equal(1, SettingsStorage.User.Id);
            // Sessions is keyed by token, so this ties the token the app stored to the API session
            // for member 1.
            Assert.Equal(1, app.Api.State.Sessions[SettingsStorage.Token].MemberId);
        }

        [Fact]
        public void ALoginShownOverAnotherOverlayClosesOnSignInAndLeavesThatOverlay()
        {
            using var app = BootedApp.Start(member: 1);
            app.OnMain(() => app.RootPage.ViewModel.SettingsCommand.Execute(null));
            app.WaitUntil(() => app.TopPage is SettingsPage, "the settings");
            // The login is raised while the settings page is already shown, so it sits above
            // another overlay.
            app.OnMain(() => MessagingCenter.Send(app.RootPage.ViewModel, "ShowLogin"));
            app.WaitUntil(() => app.TopPage is LoginPage, "the login over the settings");

            app.OnMain(() => ((LoginPage)app.TopPage).ViewModel.SoundcloudLoginCommand.Execute(null));

            app.WaitUntil(() => app.TopPage is SettingsPage, "the login closed on the settings");
            // Exactly one modal remains, which is the settings page the login was shown over.
            Assert.Single(app.OnMain(() => app.MainPage.Navigation.ModalStack));
        }

        [Fact]
        public void ASignInTheApiRefusesShowsAMessageAndLeavesTheLoginOpen()
        {
            using var app = BootedApp.Start();

            // SoundCloud hands back a code the API does not know.
            var webAuth = OpenSoundcloud(app, ApiSettings.SoundcloudCallbackUrl + "?code=stale&state=s1");

            // Both conditions are awaited together, so the message is read only once it is set and
            // the login is back on top.
            app.WaitUntil(() => webAuth.Message != null && app.TopPage is LoginPage, "the message and the login");
            Assert.Contains("expired", webAuth.Message.Message);
            // Neither the app nor the API keeps anything from the refused code.
            Assert.Null(SettingsStorage.Token);
            Assert.Empty(app.Api.State.Sessions);
        }

        [Fact]
        public void AnUnsetEmailIsAskedForRefusedWhenEmptyAndSavedWithTheReferralThenGenresAreAsked()
        {
            using var app = BootedApp.Start();
            // The extra member=3 parameter rides on the sign-in address, and member 3's record is
            // the one checked at the end.
            OpenSoundcloud(app, ApiSettings.SoundcloudSignInUrl("s1") + "&member=3");
            // IsBusy is awaited as well, so the flags read below are those of a loaded view model.
            app.WaitUntil(() => app.TopPage is EmailConfirmationPage page && !page.ViewModel.IsBusy, "the e-mail confirmation");
            var email = app.OnMain(() => ((EmailConfirmationPage)app.TopPage).ViewModel);
            Assert.True(email.NeedToSetEmail);
            Assert.False(email.HasReferralSet);

            // Email is still empty here, so the command sets the validation message.
            app.OnMain(() => email.SetEmailCommand.Execute(null));

            Assert.Contains("valid email", email.Message.Message);
            // The same view model still on top shows the empty e-mail did not navigate anywhere.
            Assert.Same(email, app.OnMain(() => ((EmailConfirmationPage)app.TopPage).ViewModel));

            app.OnMain(() =>
            {
                email.Email = "mira@mail.example";
                email.ReferralCode = "nova10";
                email.SetEmailCommand.Execute(null);
            });

            app.WaitUntil(() => app.TopPage is ConfigureGenresPage, "the genres");
            var mira = app.Api.State.Member(3);
            // The saved e-mail is marked valid but not yet confirmed, and a confirmation token is
            // issued for it below.
            Assert.Equal(("mira@mail.example", true, false), (mira.Email, mira.EmailValid, mira.EmailConfirmed));
            Assert.Contains(3, app.Api.State.ConfirmationTokens.Values);
            // The referral typed as "nova10" is stored upper-cased.
            Assert.Equal("NOVA10", app.Api.State.ReferredBy[3]);
        }

        [Fact]
        public void GenresAreSavedAndReadBackThenTheWalkthroughOpens()
        {
            using var app = BootedApp.Start(member: 3);
            app.OnMain(() => MessagingCenter.Send(new BroadcastMessage(), "OpenConfigureGenres", true));
            // The test waits for the options to load, since the selections below depend on them.
            app.WaitUntil(() => app.TopPage is ConfigureGenresPage page && page.ViewModel.AvailableGenres.Any(), "the genres");
            var genres = app.OnMain(() => ((ConfigureGenresPage)app.TopPage).ViewModel);
            Assert.Equal(new[] { "Pop", "Indie" }, genres.Genres.Select(g => g.Genre));

            app.OnMain(() =>
            {
                // Worked through: [Pop, Indie] becomes [Pop] after removing Indie. Pop is already
                // present, so CanAdd is false. Adding Techno gives [Pop, Techno], and the
                // other-genre option with "Afrobeat" gives [Pop, Techno, Afrobeat].
                genres.RemoveGenreCommand.Execute(genres.Genres[1]);
                genres.SelectedGenreOption = "Pop";
                Assert.False(genres.CanAdd);
                genres.SelectedGenreOption = "Techno";
                genres.AddGenreCommand.Execute(null);
                genres.SelectedGenreOption = ConfigureGenresViewModel.OtherGenre;
                genres.CustomGenre = "Afrobeat";
                genres.AddGenreCommand.Execute(null);
                genres.SaveCommand.Execute(null);
            });

            app.WaitUntil(() => app.MainPage.Navigation.ModalStack.LastOrDefault() is TutorialPage, "the walkthrough");
            var saved = new[] { "Pop", "Techno", "Afrobeat" };
            Assert.Equal(saved, app.Api.State.Member(3).Genres);
            Assert.True(app.Api.State.Member(3).OnboardingSteps.GenresConfirmed);
            // The local user copy is checked against the same list, not only the API.
            Assert.Equal(saved, SettingsStorage.User.Genres);
        }

        [Fact]
        public void TheWalkthroughShowsItsPagesAndClosesAfterTheLast()
        {
            using var app = BootedApp.Start(member: 1);
            app.OnMain(() => MessagingCenter.Send(new BroadcastMessage(), "OpenWalkthrough"));
            app.WaitUntil(() => app.MainPage.Navigation.ModalStack.LastOrDefault() is TutorialPage, "the walkthrough");
            var tutorial = app.OnMain(() => (TutorialPage)app.MainPage.Navigation.ModalStack.Last());

            // The children are copied on the main thread. Each pass checks the page is current and
            // that its image stream loads, then clicks its single button to move on.
            foreach (var page in app.OnMain(() => tutorial.Children.ToList()))
            {
                Assert.Same(page, app.OnMain(() => tutorial.CurrentPage));
                var image = (StreamImageSource)((Grid)page.Content).Children.OfType<Image>().Single().Source;
                Assert.NotNull(image.Stream(CancellationToken.None).GetAwaiter().GetResult());
                // SendClicked through IButtonController raises the button's click the way a tap
                // would.
                app.OnMain(() => ((IButtonController)((Grid)page.Content).Children.OfType<StackLayout>().Single().Children.Single()).SendClicked());
            }

            // After the last page's button, the walkthrough modal is gone and the tabs are on top.
            app.WaitUntil(() => !app.MainPage.Navigation.ModalStack.Any() && app.TopPage is CampaignsPage, "the walkthrough closed");
        }

        /// <summary>The login's SoundCloud button, with the address SoundCloud's sign-in would take; returns the web page's view model.</summary>
        private static SoundcloudWebAuthViewModel OpenSoundcloud(BootedApp app, string url)
        {
            var login = app.OnMain(() => (LoginPage)app.TopPage);
            SoundcloudWebAuthViewModel webAuth = null;
            // The Pushed handler is attached before the message is sent, so the web page's push
            // cannot be missed.
            app.OnMain(() =>
            {
                ((NavigationPage)login.Parent).Pushed += (sender, e) => webAuth = ((SoundcloudWebAuthPage)e.Page).ViewModel;
                MessagingCenter.Send(login.ViewModel, "LoginWithSoundcloud", url);
            });
            // webAuth is set by the handler on the main thread, so the test waits for it before
            // returning.
            app.WaitUntil(() => webAuth != null, "the SoundCloud page");
            return webAuth;
        }
    }
}
