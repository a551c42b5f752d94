using System.Threading.Tasks;
using ZendaVia.Web.Api.Models.BaseTypes;
using ZendaVia.Web.Api.Models.RepostRequests;

namespace ValnoTro.Core.Standard.DataSources
{
    public interface IRepostRequestDataSource
    {
        Task RateRepost(int repostRequestId, RepostRating rating);

        /// <summary>The requests to the signed-in member still waiting for an answer, from offset on.</summary>
        Task<PagedResultSet<RepostRequest>> GetPendingRequests(int offset, int fetch);

        /// <summary>Asks the member reposterId to repost a track or playlist; the credits offered are reserved.</summary>
        Task<RepostRequest> RequestRepost(int reposterId, NewRepostRequest request);

        Task<RepostRequest> AcceptRequest(int repostRequestId, AcceptRepostRequest accept);

        Task<RepostRequest> RejectRequest(int repostRequestId, RejectRepostRequest reject);
    }
}
