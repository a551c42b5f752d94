/*
 * Shows SoundCloud's sign-in page from a URL passed in the navigation bundle. When the web view
 * reports the callback address, it parses that address's query and trades the code and state for
 * the member through the account data source. It then closes its own page, and only after that
 * announces the signed-in member.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.Account;
using ZendaVia.Web.Api.Models.Users;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>SoundCloud's sign-in page in a web view; the code it hands back is traded for a session.</summary>
    public class SoundcloudWebAuthViewModel : BaseViewModel
    {
        private readonly IAccountDataSource _accountDataSource;

        public SoundcloudWebAuthViewModel(IAccountDataSource accountDataSource)
        {
            _accountDataSource = accountDataSource;
            CallbackCommand = new MvxAsyncCommand<string>(SignInAsync);
        }

        public string Url { get; private set; }

        public CookieContainer Cookies { get; } = new CookieContainer();

        /// <summary>Run with the app's callback address once SoundCloud's sign-in sends the browser there.</summary>
        public IMvxAsyncCommand CallbackCommand { get; }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // The bundle key is matched exactly as spelled. If the sender uses another string, Url
            // stays null.
            if (parameters.Data.TryGetValue("SoundcoudWebAuthUrlToView", out var json))
            {
                Url = JsonConvert.DeserializeObject<ExternalUrlNavObject>(json).Url;
            }
        }

        private async Task SignInAsync(string callbackUrl)
        {
            // Splits the query at each "&" and each pair at the first "=" only, unescaping both
            // sides. For example, "?code=a%20b&state=x" gives code "a b" and state "x". A bare key
            // maps to an empty string, and a repeated key makes ToDictionary throw.
            var query = new Uri(callbackUrl).Query.TrimStart('?').Split('&')
                .Select(pair => pair.Split(new[] { '=' }, 2))
                .ToDictionary(pair => Uri.UnescapeDataString(pair[0]), pair => pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : "");

            CurrentUserLegacy user = null;
            if (query.TryGetValue("code", out var code))
            {
                // A missing state leaves it null, and the login is still tried.
                query.TryGetValue("state", out var state);
                // user stays null if this call does not complete, so no Authenticated message
                // follows.
                await RunApiAsync(async () => user = await _accountDataSource.ExternalLoginAsync(new ExternalLogin { Code = code, State = state }));
            }
            else
            {
                Message = new UserMessage("Sign in", "SoundCloud sign-in was not completed. Please try again.");
            }

            // Closed first: "Authenticated" closes the whole login, this page with it.
            MessagingCenter.Send<BaseViewModel>(this, "CloseSoundcloudAuthPage");
            // Reached both after a missing code and after a failed login. The page closes either
            // way, and only a member sends Authenticated.
            if (user != null)
            {
                MessagingCenter.Send<BaseViewModel, CurrentUserLegacy>(this, "Authenticated", user);
            }
        }
    }
}
