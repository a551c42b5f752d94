/*
 * Wraps the web API's account, purchase and catalogue endpoints, sending each call through the
 * shared ApiClient. The signed-in member is cached in SettingsStorage.User and the session token
 * in SettingsStorage.Token. ApiClient reads that token for every request, so ExternalLoginAsync
 * must store the token before it fetches the member. Calls that change the member (login, e-mail,
 * genres and settings) end by fetching the member again with forceRefresh, so the cache matches
 * the server.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ValnoTro.Core.Standard.Helpers;
using ValnoTro.Core.Standard.Statics;
using ZendaVia.Web.Api.Models.Account;
using ZendaVia.Web.Api.Models.Purchases;
using ZendaVia.Web.Api.Models.BaseTypes;
using ZendaVia.Web.Api.Models.Shared;
using ZendaVia.Web.Api.Models.Users;

namespace ValnoTro.Core.Standard.DataSources
{
    /// <summary>The account through the web API; the session token and the member are kept in <see cref="SettingsStorage"/>.</summary>
    public class AccountDataSource : IAccountDataSource
    {
        private readonly ApiClient _api;

        public AccountDataSource(ApiClient api)
        {
            _api = api;
        }

        public async Task<CurrentUserLegacy> GetCurrentUserAsync(bool forceRefresh)
        {
            // With forceRefresh the cache is skipped. Without it, an empty cache (as after LogOut)
            // also falls through to the API.
            var user = forceRefresh ? null : SettingsStorage.User;
            if (user == null)
            {
                user = await _api.GetAsync<CurrentUserLegacy>("/api/account/me").ConfigureAwait(false);
                // Stores the fresh member, so the next call without forceRefresh returns it
                // without making a request.
                SettingsStorage.User = user;
            }

            return user;
        }

        public async Task<CurrentUserLegacy> ExternalLoginAsync(ExternalLogin login)
        {
            var token = await _api.PostAsync<TokenDetails>("/api/account/external-login", login).ConfigureAwait(false);
            // Must run before the refetch below, because ApiClient attaches SettingsStorage.Token
            // as the bearer header.
            SettingsStorage.Token = token.BearerToken;
            return await GetCurrentUserAsync(true).ConfigureAwait(false);
        }

        public async Task<CurrentUserLegacy> UpdateEmailAsync(string email)
        {
            await _api.PutAsync("/api/account/email", new EmailUpdate { Email = email }).ConfigureAwait(false);
            return await GetCurrentUserAsync(true).ConfigureAwait(false);
        }

        public Task ResendConfirmationAsync() => _api.PostAsync("/api/account/email/resend");

        public Task<ReferredInfo> GetReferredInfoAsync() => _api.GetAsync<ReferredInfo>("/api/account/referral");

        public Task SetReferralCodeAsync(string referralCode)
            => _api.PostAsync("/api/account/referral", new SetReferralCode { ReferralCode = referralCode });

        public Task RegisterDeviceAsync(DeviceRegistration device) => _api.PostAsync("/api/account/devices", device);

        public Task<string[]> GetGenresAsync() => _api.GetAsync<string[]>("/api/genres");

        public async Task<CurrentUserLegacy> UpdateGenresAsync(string[] genres)
        {
            await _api.PutAsync("/api/account/genres", genres).ConfigureAwait(false);
            return await GetCurrentUserAsync(true).ConfigureAwait(false);
        }

        public void LogOut()
        {
            // No request is made here; only the stored token and the cached member are cleared.
            SettingsStorage.Token = null;
            SettingsStorage.User = null;
        }

        public async Task<CurrentUserLegacy> UpdateSettingsAsync(CurrentUserInfo settings)
        {
            await _api.PutAsync("/api/account/settings", settings).ConfigureAwait(false);
            return await GetCurrentUserAsync(true).ConfigureAwait(false);
        }

        public async Task<IList<CreditPack>> GetCreditPacksAsync()
            => (await _api.GetAsync<ProductContainer<CreditPack>>("/api/purchases/credit-packs").ConfigureAwait(false)).Products;

        public Task<IapPurchase> CreateIapPurchaseAsync(CreateIapPurchase receipt) => _api.PostAsync<IapPurchase>("/api/purchases/iap", receipt);

        public Task<PagedResultSet<Track>> GetTracksAsync(int? reposterId, int offset, int fetch)
            => _api.GetAsync<PagedResultSet<Track>>($"/api/account/tracks?offset={offset}&fetch={fetch}" + ForReposter(reposterId));

        public Task<PagedResultSet<Playlist>> GetPlaylistsAsync(int? reposterId, int offset, int fetch)
            => _api.GetAsync<PagedResultSet<Playlist>>($"/api/account/playlists?offset={offset}&fetch={fetch}" + ForReposter(reposterId));

        /// <summary>
        /// A null reposterId adds nothing, so the query keeps only offset and fetch.
        /// </summary>
        private static string ForReposter(int? reposterId) => reposterId == null ? "" : $"&reposterId={reposterId}";
    }
}
