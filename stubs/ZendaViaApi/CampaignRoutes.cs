// Campaign routes of the ZendaVia web API stand-in: repost campaigns: browsing and reposting them, and a member's own campaigns.
using Microsoft.AspNetCore.Builder;

namespace ZendaViaApi
{
    public static class CampaignRoutes
    {
        public static void MapCampaignRoutes(this WebApplication app)
        {
        }
    }
}
