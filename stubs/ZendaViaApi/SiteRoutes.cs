// Site routes of the ZendaVia web API stand-in: the web site, which can't be had: the pages the app
// opens in its web viewer (the getting-started guide, under /blog), each a plain HTML page titled
// from its address.
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZendaViaApi
{
    public static class SiteRoutes
    {
        public static void MapSiteRoutes(this WebApplication app)
        {
            app.MapGet("/blog/{slug}", (string slug) =>
            {
                var title = WebUtility.HtmlEncode(char.ToUpperInvariant(slug[0]) + slug.Substring(1).Replace('-', ' '));
                return Results.Content($"<!DOCTYPE html><html><head><title>{title}</title></head><body><h1>{title}</h1></body></html>", "text/html");
            });
        }
    }
}
