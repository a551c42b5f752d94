/*
 * Maps member lookups, reposts and search to web API calls through the shared ApiClient and keeps
 * no state of its own. Search is sent as a POST with the parameters as the body.
 */
using System.Net.Http;
using System.Threading.Tasks;
using ValnoTro.Core.Standard.Helpers;
using ZendaVia.Web.Api.Models.BaseTypes;
using ZendaVia.Web.Api.Models.RepostRequests;
using ZendaVia.Web.Api.Models.Users;
using ZendaVia.Web.Api.Models.Users.Params;

namespace ValnoTro.Core.Standard.DataSources
{
    /// <summary>Members through the web API: searching them and their profiles.</summary>
    public class UserDataSource : IUserDataSource
    {
        private readonly ApiClient _api;

        public UserDataSource(ApiClient api)
        {
            _api = api;
        }

        public Task<User> GetUserAsync(int userId) => _api.GetAsync<User>($"/api/users/{userId}");

        public Task<PagedResultSet<RepostRequest>> GetRepostsAsync(int userId, int offset, int fetch)
            => _api.GetAsync<PagedResultSet<RepostRequest>>($"/api/users/{userId}/reposts?offset={offset}&fetch={fetch}");

        public Task RemoveRepostAsync(int userId, int repostRequestId)
            => _api.SendAsync<object>(HttpMethod.Delete, $"/api/users/{userId}/reposts/{repostRequestId}", null);

        public Task<PagedResultSet<User>> SearchUsersAsync(UserSearchParamsV2 search)
            => _api.PostAsync<PagedResultSet<User>>("/api/users/search", search);
    }
}
