/*
 * Holds a RepostCampaign, carried from page to page as a navigation parameter.
 */
using ZendaVia.Web.Api.Models.RepostCampaigns;

namespace ValnoTro.Core.Standard.Models.NavigationObjects
{
    public class RepostForCampaignNavObject
    {
        public RepostCampaign RepostCampaign { get; set; }
    }
}
