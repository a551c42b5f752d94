// Purchase routes of the ZendaVia web API stand-in: credit packs and in-app purchases.
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using ZendaVia.Web.Api.Models.Purchases;

namespace ZendaViaApi
{
    public static class PurchaseRoutes
    {
        public static void MapPurchaseRoutes(this WebApplication app)
        {
            // The packs on sale in the app: those available without a coupon.
            app.MapGet("/api/purchases/credit-packs", (HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    if (s.SignedIn(http) == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    var packs = s.CreditPacks.Where(p => p.Available && !p.CouponOnly).Select(ApiState.Copy<CreditPack>).ToList();
                    return Results.Ok(new ProductContainer<CreditPack> { Products = packs });
                }
            });

            // The store's receipt of a paid pack: the member gets its credits once; the same receipt
            // again (a restore) answers the purchase already made.
            app.MapPost("/api/purchases/iap", (CreateIapPurchase receipt, HttpContext http, ApiState s) =>
            {
                lock (s)
                {
                    var me = s.SignedIn(http);
                    if (me == null)
                    {
                        return ApiState.NotSignedIn();
                    }

                    var pack = s.CreditPacks.FirstOrDefault(p => p.Sku == receipt.ProductSku && p.Available);
                    if (pack == null)
                    {
                        return ApiState.Error(StatusCodes.Status400BadRequest, "This product is not on sale.");
                    }

                    if (string.IsNullOrEmpty(receipt.PurchaseId) || string.IsNullOrEmpty(receipt.PurchaseToken))
                    {
                        return ApiState.Error(StatusCodes.Status400BadRequest, "The store's receipt is incomplete.");
                    }

                    if (!s.IapPurchases.TryGetValue(receipt.PurchaseId, out var purchase))
                    {
                        purchase = new IapPurchase { Id = s.IapPurchases.Count + 1 };
                        s.IapPurchases[receipt.PurchaseId] = purchase;
                        me.StandardCredits += pack.Credits;
                    }

                    return Results.Ok(purchase);
                }
            });
        }
    }
}
