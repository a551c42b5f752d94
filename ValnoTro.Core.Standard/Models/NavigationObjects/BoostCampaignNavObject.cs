/*
 * Holds a RepostCampaign that is passed as a navigation parameter.
 */
using ZendaVia.Web.Api.Models.RepostCampaigns;

namespace ValnoTro.Core.Standard.Models.NavigationObjects
{
    public class BoostCampaignNavObject
    {
        public RepostCampaign RepostCampaign { get; set; }
    }
}
