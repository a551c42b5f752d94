using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using MvvmCross;
using MvvmCross.IoC;
using ValnoTro.Core.Standard;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Statics;
using Xunit;
using ZendaVia.Web.Api.Models.Account;
using ZendaVia.Web.Api.Models.Users;
using ZendaViaApi;

namespace ValnoTro.Tests.Api
{
    /// <summary>
    /// Tests that touch the app's static state (settings, container, messages) run one at a time in
    /// this collection.
    /// </summary>
    [CollectionDefinition(Name)]
    public class AppCollection
    {
        public const string Name = "App";
    }

    /// <summary>
    /// The API stand-in, fresh for each test class, on a free loopback port, with the app's setting
    /// pointed at it, its settings in a folder of their own, and the core app's container set up as
    /// the app does.
    /// </summary>
    public sealed class ApiFixture : IDisposable
    {
        private readonly WebApplication _server;

        public ApiFixture()
        {
            _server = Program.StartAsync("http://127.0.0.1:0").GetAwaiter().GetResult();
            ApiSettings.BaseUrl = _server.Urls.First();
            SettingsStorage.Folder = Path.Combine(Path.GetTempPath(), "valnotro-tests", Guid.NewGuid().ToString());
            MvxIoCContainer.Initialize();
            new App().Initialize();
        }

        public ApiState State => _server.Services.GetRequiredService<ApiState>();

        public IAccountDataSource Accounts => Mvx.IoCProvider.Resolve<IAccountDataSource>();

        /// <summary>Goes through SoundCloud's sign-in page as a browser would and returns the code it hands to the app's callback.</summary>
        public async Task<string> SignInCodeAsync(int? member = null)
        {
            using var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            var url = ApiSettings.SoundcloudSignInUrl("s1") + (member == null ? "" : "&member=" + member);
            using var response = await browser.GetAsync(url);
            var callback = response.Headers.Location.ToString();
            Assert.StartsWith(ApiSettings.SoundcloudCallbackUrl, callback);
            return QueryHelpers.ParseQuery(new Uri(callback).Query)["code"];
        }

        public async Task<CurrentUserLegacy> SignInAsync(int? member = null)
            => await Accounts.ExternalLoginAsync(new ExternalLogin { Code = await SignInCodeAsync(member), State = "s1" });

        public void Dispose()
        {
            _server.StopAsync().GetAwaiter().GetResult();
            try
            {
                Directory.Delete(SettingsStorage.Folder, true);
            }
            catch (IOException)
            {
                // The app may still be writing there (the push token is stored off the main thread);
                // the temporary folder is then left behind.
            }
        }
    }
}
