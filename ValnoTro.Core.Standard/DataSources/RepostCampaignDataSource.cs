/*
 * Maps each repost-campaign operation to one web API call through the shared ApiClient and keeps
 * no state of its own. Reads use GET with offset and fetch in the query, and changes use POST. An
 * update goes through SendAsync with PUT, since PutAsync has no typed result.
 */
using System.Net.Http;
using System.Threading.Tasks;
using ValnoTro.Core.Standard.Helpers;
using ZendaVia.Web.Api.Models.RepostCampaigns;
using ZendaVia.Web.Api.Models.RepostCampaigns.Params;
using ZendaVia.Web.Api.Models.RepostRequests;
using ZendaVia.Web.Api.Models.SponsoredFollowCampaigns;

namespace ValnoTro.Core.Standard.DataSources
{
    /// <summary>Repost campaigns through the web API: others' campaigns to repost, and the member's own.</summary>
    public class RepostCampaignDataSource : IRepostCampaignDataSource
    {
        private readonly ApiClient _api;

        public RepostCampaignDataSource(ApiClient api)
        {
            _api = api;
        }

        /// <summary>
        /// For example, offset 0 and fetch 20 request /api/campaigns/mine?offset=0&amp;fetch=20.
        /// </summary>
        public Task<RepostCampaignsResults> GetMyCampaignsAsync(int offset, int fetch)
            => _api.GetAsync<RepostCampaignsResults>($"/api/campaigns/mine?offset={offset}&fetch={fetch}");

        public Task<RepostCampaign> NewRepostCampaignAsync(NewRepostCampaign campaign)
            => _api.PostAsync<RepostCampaign>("/api/campaigns", campaign);

        public Task<RepostCampaign> UpdateRepostCampaignAsync(int repostCampaignId, UpdateRepostCampaign update)
            => _api.SendAsync<RepostCampaign>(HttpMethod.Put, $"/api/campaigns/{repostCampaignId}", update);

        /// <summary>
        /// No body is sent, because PostAsync's body parameter defaults to null.
        /// </summary>
        public Task StopRepostCampaignAsync(int repostCampaignId) => _api.PostAsync($"/api/campaigns/{repostCampaignId}/stop");

        public Task<RepostCampaignBoost> BoostRepostCampaignAsync(int repostCampaignId)
            => _api.PostAsync<RepostCampaignBoost>($"/api/campaigns/{repostCampaignId}/boosts", null);

        public Task<RepostCampaignBoost> ConsumeRepostCampaignBoostAsync(ConsumeRepostCampaignBoost boost)
            => _api.PostAsync<RepostCampaignBoost>("/api/campaigns/free-boosts", boost);

        public Task<RepostCampaignsResults> SearchCampaignsAsync(RepostCampaignSearchParams search, bool recommended)
            => _api.PostAsync<RepostCampaignsResults>("/api/campaigns/search" + (recommended ? "?recommended=true" : ""), search);

        public Task<RepostRequest> AcceptCampaignRepostAsync(int campaignId, AcceptCampaignRepost accept)
            => _api.PostAsync<RepostRequest>($"/api/campaigns/{campaignId}/reposts", accept);

        public Task<SponsoredFollowCampaign> GetSponsoredFollowAsync()
            => _api.GetAsync<SponsoredFollowCampaign>("/api/sponsored-follows/next");

        public Task FollowSponsoredAsync(int sponsoredFollowId) => _api.PostAsync($"/api/sponsored-follows/{sponsoredFollowId}/follows");
    }
}
