/*
 * Drives the Android head of the app, booted in the test process through BootedApp, as a user
 * would. Each test starts the app signed out or as one member of the fake API state. It acts on
 * the main thread through OnMain and waits for the outcome with WaitUntil, reading the app's pages
 * and app.Api.State. Tests lock Api.State while they change it, because the app reads that state
 * from other threads. Relaunch finishes the activity and launches it again in the same process, so
 * static state such as MainActivity.Token carries over.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Content;
using AuditApp.Android;
using FFImageLoading.Forms;
using MvvmCross;
using MvvmCross.Forms.Views;
using ValnoTro.Core.Forms.Pages;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.Statics;
using ValnoTro.Droid;
using ValnoTro.Tests.Api;
using Xamarin.Forms;
using Xunit;

namespace ValnoTro.Tests.Droid
{
    /// <summary>The Android head's jobs: boot, push registration and links, feedback, back and resume.</summary>
    [Collection(AppCollection.Name)]
    public class HeadTests
    {
        /// <summary>
        /// Runs once signed out (null) and once signed in as member 1.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData(1)]
        public void BootShowsTheRootWithItsTabsAndTheLoginWhenSignedOut(int? member)
        {
            // Disposing the app at the end of the test leaves the shared collection ready for the
            // next test.
            using var app = BootedApp.Start(member);

            app.OnMain(() =>
            {
                // A tab may be wrapped in a NavigationPage, so its root page is compared; a tab
                // that is not wrapped is taken as it is.
                var tabs = app.RootPage.Children.Select(tab => (tab as NavigationPage)?.RootPage ?? tab).ToList();
                Assert.Equal(
                    new[] { typeof(CampaignsPage), typeof(MeCampaignsPage), typeof(MembersPage), typeof(RepostRequestsPage), typeof(ProfilePage), typeof(ShopCreditsPage) },
                    tabs.Select(tab => tab.GetType()));
                // Each tab's DataContext must follow the naming pair, so CampaignsPage needs
                // CampaignsViewModel; the cast throws if a tab is not an IMvxPage.
                Assert.All(tabs, tab => Assert.Equal(tab.GetType().Name.Replace("Page", "ViewModel"), ((IMvxPage)tab).DataContext.GetType().Name));
                Assert.Same(app.RootPage.Children[0], app.RootPage.CurrentPage);
                // The login must be on top only when nobody is signed in; with member 1 any other
                // top page passes.
                Assert.Equal(member == null, app.TopPage is LoginPage);

                // The root's toolbar, the tabs and the list's placeholder show the head's drawables.
                var cell = (Element)BootedApp.Within(tabs[0]).OfType<ListView>().Single().ItemTemplate.CreateContent();
                // Gathers every tab icon, the icon of the root's single toolbar item, and the
                // loading placeholder of the CachedImage in a cell built from the first tab's list
                // template.
                var images = tabs.Select(tab => tab.IconImageSource).Append(app.RootPage.ToolbarItems.Single().IconImageSource)
                    .Append(BootedApp.Within(cell).OfType<CachedImage>().Single().LoadingPlaceholder);
                // Each image must be a FileImageSource, or the cast throws, and its file name
                // without the extension must be a field of Resource.Drawable; a file x.png needs
                // the field x.
                Assert.All(images, image => Assert.NotNull(typeof(Resource.Drawable).GetField(Path.GetFileNameWithoutExtension(((FileImageSource)image).File))));
            });
            // Only when signed out: leaving the app and coming back must not make the tabs behind
            // the login load anything.
            if (member == null)
            {
                app.LeaveAndReturn();
                app.AssertTabsLoadedNothing();
            }
        }

        [Fact]
        public void ThePushTokenReachesTheApiOncePerToken()
        {
            using var app = BootedApp.Start(member: 2);
            // The token file in the device folder's files directory holds the token the head
            // registers.
            var tokenFile = Path.Combine(app.DeviceFolder, "files", "fcm_token");

            // Holds only once exactly one device is registered for member 2 and its endpoint
            // equals the file's content.
            app.WaitUntil(() => app.Api.State.Devices[2].Single().Endpoint == File.ReadAllText(tokenFile), "the device registration");
            Assert.Equal(MainActivity.Token, app.Api.State.Devices[2].Single().Endpoint);

            // The app is closed and opened again in the same process: the same token is not sent again.
            lock (app.Api.State)
            {
                // Clearing the devices under the lock means any later registration shows up as a
                // new entry.
                app.Api.State.Devices.Clear();
            }

            Relaunch(app);
            // Nothing signals that a registration did not happen, so the test waits a fixed half
            // second and then expects the list to be empty.
            Thread.Sleep(500);
            Assert.Empty(app.Api.State.Devices);

            // Firebase hands out a new token: it is sent.
            var oldToken = MainActivity.Token;
            // With the stored token gone, the next launch must register a token different from the
            // old one.
            File.Delete(tokenFile);
            Relaunch(app);
            app.WaitUntil(() => app.Api.State.Devices[2].Single().Endpoint != oldToken, "the new token's registration");
        }

        [Fact]
        public void AnInternalPushLinkSelectsItsTabAndOtherPushesChangeNothing()
        {
            using var app = BootedApp.Start();
            const string url = "https://valnotro.example/repost-requests/21";

            // A push of the "marketing" type carrying the same URL must leave the first tab
            // selected.
            Tap(app, "marketing", url);
            Assert.Same(app.RootPage.Children[0], app.OnMain(() => app.RootPage.CurrentPage));

            // Index 3 is RepostRequestsPage in the tab order the boot test asserts, which the
            // URL's path points to.
            Tap(app, "internal", url);
            Assert.Same(app.RootPage.Children[3], app.OnMain(() => app.RootPage.CurrentPage));
        }

        [Theory]
        [InlineData(1, "Feedback from Nova Lane (1)")]
        [InlineData(null, "Feedback from Unknown User (-1)")]
        public void TheFeedbackEmailTellsWhoSentItFromWhichVersionAndDevice(int? member, string sender)
        {
            // The sender text differs between rows: signed out, the expected text carries the id
            // -1.
            using var app = BootedApp.Start(member);
            // Closed with back and opened again in the same process: the answer is still sent once.
            var first = app.Activity;
            Relaunch(app);
            // The relaunch is complete only once a new activity instance has replaced the first
            // one.
            app.WaitUntil(() => app.Activity != first, "the app opened again");
            var output = new StringWriter();
            var stdout = Console.Out;
            // The email is expected on the console, so console output is captured; the
            // synchronized writer keeps writes from other threads intact.
            Console.SetOut(TextWriter.Synchronized(output));
            try
            {
                app.OnMain(() => AndroidInterceptAudit.Instance.Respond("Love the new tabs"));
            }
            finally
            {
                // Restored in finally, so a throwing Respond cannot leave later tests writing into
                // this buffer.
                Console.SetOut(stdout);
            }

            var buildInfo = Mvx.IoCProvider.Resolve<IBuildInfoService>();
            var email = output.ToString();
            // Exactly one recipient line: two would mean both the finished and the new activity
            // sent the answer.
            Assert.Single(Regex.Matches(email, "To: feedback@mobile-app.example"));
            Assert.Contains("Love the new tabs", email);
            Assert.Contains(sender, email);
            Assert.Contains($"Sent from Version {buildInfo.GetVersionNumber()} running on {buildInfo.DeviceName()}", email);
            // Beyond matching the service's values, the version must be three dotted numbers and
            // the device name must start with a word character, so empty values fail.
            Assert.Matches(@"Version \d+\.\d+\.\d+ running on \w", email);
        }

        [Fact]
        public void BackPopsTheModalThenThePushedPageAndLeavesTheRootToTheActivity()
        {
            using var app = BootedApp.Start(member: 1);
            var rootViewModel = app.OnMain(() => app.RootPage.ViewModel);

            // Settings opens from the root view model's command, the same way the app's toolbar
            // item opens it.
            app.OnMain(() => rootViewModel.SettingsCommand.Execute(null));
            app.WaitUntil(() => app.TopPage is SettingsPage, "the settings");
            app.OnMain(() => app.Activity.OnBackPressed());
            // The first back closes the settings and returns to the first tab's CampaignsPage.
            app.WaitUntil(() => app.TopPage is CampaignsPage, "the settings closed");

            // The pushed page sits on MainPage's own stack, so the second back pops it back to the
            // root.
            app.OnMain(() => app.MainPage.PushAsync(new WebViewerPage()));
            app.OnMain(() => app.Activity.OnBackPressed());
            Assert.Same(app.RootPage, app.OnMain(() => app.MainPage.CurrentPage));

            // At the root the handler reports that back was not handled, which leaves the press to
            // the activity.
            Assert.False(app.OnMain(Setup.HandleBackButton));
            app.OnMain(() => app.Activity.OnBackPressed());
            // With nothing left to pop, back finishes the activity.
            Assert.True(app.Activity.IsFinishing);
        }

        [Fact]
        public void BackLeavesTheLoginInPlace()
        {
            using var app = BootedApp.Start();

            // The handler reports nothing handled on the login too, yet back neither removes the
            // login nor finishes the activity.
            Assert.False(app.OnMain(Setup.HandleBackButton));
            app.OnMain(() => app.Activity.OnBackPressed());

            Assert.IsType<LoginPage>(app.OnMain(() => app.TopPage));
            Assert.False(app.Activity.IsFinishing);
        }

        [Fact]
        public void ComingBackToTheAppReloadsTheMember()
        {
            using var app = BootedApp.Start(member: 1);
            lock (app.Api.State)
            {
                // The name changes only on the server side; the app's stored member keeps the old
                // one until it reloads.
                app.Api.State.Members.Single(m => m.Id == 1).Name = "Nova Lane-Okoro";
            }

            app.LeaveAndReturn();

            // The stored member picks up the new name only through the reload that coming back
            // triggers.
            app.WaitUntil(() => SettingsStorage.User.Name == "Nova Lane-Okoro", "the member reloaded");
        }

        /// <summary>A tap on a push notification: MainActivity, on top and singleTop, gets the intent.</summary>
        private static void Tap(BootedApp app, string pushType, string url)
            => app.OnMain(() => app.Process.Application.StartActivity(
                new Intent(app.Process.Application, typeof(MainActivity)).PutExtra("push_type", pushType).PutExtra("url", url)));

        /// <summary>The user closes the app with back, then opens it from the launcher.</summary>
        private static void Relaunch(BootedApp app)
        {
            app.OnMain(() => app.Activity.Finish());
            // Finish first and Launch second: the new activity starts in the same process, so
            // static state survives the relaunch.
            app.Process.Launch();
        }
    }
}
