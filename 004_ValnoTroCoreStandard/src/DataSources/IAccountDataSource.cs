using System.Threading.Tasks;
using ZendaVia.Web.Api.Models.Users;

namespace ValnoTro.Core.Standard.DataSources
{
    public interface IAccountDataSource
    {
        /// <summary>The signed-in member; a kept copy unless forceRefresh asks the API again.</summary>
        Task<CurrentUserLegacy> GetCurrentUserAsync(bool forceRefresh);
    }
}
