using System.Threading.Tasks;
using ZendaVia.Web.Api.Models.BaseTypes;
using ZendaVia.Web.Api.Models.RepostRequests;
using ZendaVia.Web.Api.Models.Users;
using ZendaVia.Web.Api.Models.Users.Params;

namespace ValnoTro.Core.Standard.DataSources
{
    public interface IUserDataSource
    {
        /// <summary>A member's profile.</summary>
        Task<User> GetUserAsync(int userId);

        /// <summary>The reposts a member has made that still stand, newest first.</summary>
        Task<PagedResultSet<RepostRequest>> GetRepostsAsync(int userId, int offset, int fetch);

        /// <summary>Takes one of the signed-in member's reposts off their page.</summary>
        Task RemoveRepostAsync(int userId, int repostRequestId);

        /// <summary>The other members that match the search, one page of them.</summary>
        Task<PagedResultSet<User>> SearchUsersAsync(UserSearchParamsV2 search);
    }
}
