/*
 * Checks the app's account code against the test API: signing in through the SoundCloud code flow,
 * registering a push device, how an API refusal reaches the caller, and which tab a push link
 * opens. xUnit makes the fixture once for the class and shares it among these tests, so the API's
 * state carries over from one test to the next.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ValnoTro.Core.Standard.Helpers;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.Statics;
using ValnoTro.Core.Standard.Utils;
using Xamarin.Forms;
using Xunit;
using ZendaVia.Web.Api.Models.Account;
using ZendaVia.Web.Api.Models.Shared;

namespace ValnoTro.Tests.Api
{
    [Collection(AppCollection.Name)]
    public class AccountTests : IClassFixture<ApiFixture>
    {
        private readonly ApiFixture _api;

        public AccountTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public async Task SigningInWithTheSoundcloudCodeGivesTheMemberWithCounts()
        {
            // The counts expected here are those the API holds for member 1. The last assertion
            // checks that the token stored at sign-in signs later calls in as member 1.
            var user = await _api.SignInAsync(member: 1);

            Assert.Equal("Nova Lane", user.Name);
            Assert.Equal(1, user.PendingRequestsCount);
            Assert.Equal(1, user.ActiveCampaignsCount);
            Assert.Equal(3, user.AllActiveCampaignsCount);
            Assert.NotNull(SettingsStorage.Token);
            Assert.Equal(1, (await _api.Accounts.GetCurrentUserAsync(false)).Id);
        }

        [Fact]
        public async Task ARegisteredDeviceIsHeldByTheApiOncePerInstall()
        {
            await _api.SignInAsync(member: 2);

            await SnsUtils.RegisterDevice(SnsUtils.Platform.FCM, "token-1");
            await SnsUtils.RegisterDevice(SnsUtils.Platform.FCM, "token-2");

            // The second registration from the same install replaces the first rather than adding
            // a device, and an FCM registration is held as Android.
            var device = Assert.Single(_api.State.Devices[2]);
            Assert.Equal(("token-2", DeviceType.Android, SettingsStorage.InstallId), (device.Endpoint, device.DeviceType, device.InstallId));
        }

        [Fact]
        public async Task AReusedSignInCodeReachesTheCallerAsAnApiError()
        {
            var code = await _api.SignInCodeAsync();
            await _api.Accounts.ExternalLoginAsync(new ExternalLogin { Code = code });

            // The second use of the same code is refused with 400, and the data source raises that
            // as an ApiException carrying the status and the message.
            var error = await Assert.ThrowsAsync<ApiException>(() => _api.Accounts.ExternalLoginAsync(new ExternalLogin { Code = code }));

            Assert.Equal(HttpStatusCode.BadRequest, error.StatusCode);
            Assert.Contains("already used", error.Message);
        }

        [Fact]
        public void APushLinkOpensTheTabItsPathNames()
        {
            var opened = new System.Collections.Generic.List<string>();
            MessagingCenter.Subscribe<UrlResolverService, string>(this, "RootNavigate", (_, name) => opened.Add(name));

            var resolver = new UrlResolverService();
            resolver.HandleUrl("https://valnotro.example/repost-requests/21");
            resolver.HandleUrl("https://valnotro.example/members/2");
            resolver.HandleUrl("https://valnotro.example/campaigns/11");
            resolver.HandleUrl("https://valnotro.example/shop");
            // Unsubscribes before asserting so no later message reaches this list. The shop link
            // sends no message, so three names are expected, in the order the links were handled.
            MessagingCenter.Unsubscribe<UrlResolverService, string>(this, "RootNavigate");

            Assert.Equal(new[] { "RepostRequestsViewModel", "MembersViewModel", "MeCampaignsViewModel" }, opened);
        }
    }
}
