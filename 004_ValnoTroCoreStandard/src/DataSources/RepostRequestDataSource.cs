using System.Threading.Tasks;
using ValnoTro.Core.Standard.Helpers;
using ZendaVia.Web.Api.Models.RepostRequests;

namespace ValnoTro.Core.Standard.DataSources
{
    /// <summary>Repost requests through the web API: those sent and received, their answers and ratings.</summary>
    public class RepostRequestDataSource : IRepostRequestDataSource
    {
        private readonly ApiClient _api;

        public RepostRequestDataSource(ApiClient api)
        {
            _api = api;
        }

        public Task RateRepost(int repostRequestId, RepostRating rating)
            => _api.PostAsync($"/api/requests/{repostRequestId}/rating", rating);
    }
}
