// Purchase routes of the ZendaVia web API stand-in: credit packs and in-app purchases.
using Microsoft.AspNetCore.Builder;

namespace ZendaViaApi
{
    public static class PurchaseRoutes
    {
        public static void MapPurchaseRoutes(this WebApplication app)
        {
        }
    }
}
