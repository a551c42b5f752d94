// Stand-in for the ZendaVia web API server (and SoundCloud's sign-in page, and the web site's pages
// the app opens), which can't be had: a minimal API on the framework's own server whose state lives
// in memory, seeded from seed.json.
// Each area's routes are in their own file (AccountRoutes.cs, ...); this file only lists them.
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Json;
using Microsoft.Extensions.DependencyInjection;

namespace ZendaViaApi
{
    public static class Program
    {
        public static void Main(string[] args) => Build(args).Run();

        /// <summary>Builds the server and starts it on the given urls (e.g. http://127.0.0.1:0 for a free port).</summary>
        public static async Task<WebApplication> StartAsync(string urls)
        {
            var app = Build(new[] { "--urls", urls });
            await app.StartAsync();
            return app;
        }

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.ConfigureHttpJsonOptions(o => ApiState.UseModelNames(o.SerializerOptions));
            builder.Services.AddSingleton(ApiState.FromSeed());
            builder.Services.AddHttpContextAccessor();
            builder.Services.AddOptions<JsonOptions>().Configure<IHttpContextAccessor>(StreamRoutes.ServeStreamUrls);

            var app = builder.Build();
            app.MapAccountRoutes();
            app.MapCampaignRoutes();
            app.MapRequestRoutes();
            app.MapUserRoutes();
            app.MapPurchaseRoutes();
            app.MapStreamRoutes();
            app.MapSiteRoutes();
            return app;
        }
    }
}
