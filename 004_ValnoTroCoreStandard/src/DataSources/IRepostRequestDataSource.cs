using System.Threading.Tasks;
using ZendaVia.Web.Api.Models.RepostRequests;

namespace ValnoTro.Core.Standard.DataSources
{
    public interface IRepostRequestDataSource
    {
        Task RateRepost(int repostRequestId, RepostRating rating);
    }
}
