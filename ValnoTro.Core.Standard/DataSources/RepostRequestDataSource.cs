/*
 * Maps each repost-request operation to one GET or POST on the web API through the shared
 * ApiClient and holds no other state. Ids go into the path, and the answer, rating or new request
 * travels as the JSON body.
 */
using System.Threading.Tasks;
using ValnoTro.Core.Standard.Helpers;
using ZendaVia.Web.Api.Models.BaseTypes;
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

        public Task<PagedResultSet<RepostRequest>> GetPendingRequests(int offset, int fetch)
            => _api.GetAsync<PagedResultSet<RepostRequest>>($"/api/requests/pending?offset={offset}&fetch={fetch}");

        public Task<RepostRequest> RequestRepost(int reposterId, NewRepostRequest request)
            => _api.PostAsync<RepostRequest>($"/api/requests/to/{reposterId}", request);

        public Task<RepostRequest> AcceptRequest(int repostRequestId, AcceptRepostRequest accept)
            => _api.PostAsync<RepostRequest>($"/api/requests/{repostRequestId}/accept", accept);

        public Task<RepostRequest> RejectRequest(int repostRequestId, RejectRepostRequest reject)
            => _api.PostAsync<RepostRequest>($"/api/requests/{repostRequestId}/reject", reject);
    }
}
