using System.Threading.Tasks;
using ZendaVia.Web.Api.Models.RepostCampaigns;
using ZendaVia.Web.Api.Models.RepostCampaigns.Params;
using ZendaVia.Web.Api.Models.RepostRequests;
using ZendaVia.Web.Api.Models.SponsoredFollowCampaigns;

namespace ValnoTro.Core.Standard.DataSources
{
    public interface IRepostCampaignDataSource
    {
        /// <summary>The member's own campaigns in every state, newest first.</summary>
        Task<RepostCampaignsResults> GetMyCampaignsAsync(int offset, int fetch);

        /// <summary>Starts a campaign (or runs again the member's stopped one for the same track or playlist), reserving its budget.</summary>
        Task<RepostCampaign> NewRepostCampaignAsync(NewRepostCampaign campaign);

        Task<RepostCampaign> UpdateRepostCampaignAsync(int repostCampaignId, UpdateRepostCampaign update);

        /// <summary>Stops a running campaign; its unspent budget returns to the member.</summary>
        Task StopRepostCampaignAsync(int repostCampaignId);

        /// <summary>A boost paid with credits.</summary>
        Task<RepostCampaignBoost> BoostRepostCampaignAsync(int repostCampaignId);

        /// <summary>One of the campaign's free boosts.</summary>
        Task<RepostCampaignBoost> ConsumeRepostCampaignBoostAsync(ConsumeRepostCampaignBoost boost);

        /// <summary>Others' campaigns to repost (the member's own among them); recommended: only those in the member's genres.</summary>
        Task<RepostCampaignsResults> SearchCampaignsAsync(RepostCampaignSearchParams search, bool recommended);

        /// <summary>Reposts the campaign's track or playlist; returns the repost, which the member may then rate.</summary>
        Task<RepostRequest> AcceptCampaignRepostAsync(int campaignId, AcceptCampaignRepost accept);

        /// <summary>A sponsored profile the member may follow for credits, or null when there is none.</summary>
        Task<SponsoredFollowCampaign> GetSponsoredFollowAsync();

        Task FollowSponsoredAsync(int sponsoredFollowId);
    }
}
