using ValnoTro.Core.Standard.Helpers;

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
    }
}
