/*
 * Takes an address from the navigation bundle and resolves it against the site root. A relative
 * path such as "/help" becomes the site URL with that path, while an absolute address passes
 * through unchanged.
 */
using System;
using System.Net;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.Statics;
using ValnoTro.Core.Standard.ViewModels.Base;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>A page of the web site; a relative address is resolved against <see cref="ApiSettings.SiteUrl"/>.</summary>
    public class WebViewerViewModel : BaseViewModel
    {
        public string Url { get; private set; }

        public CookieContainer Cookies { get; } = new CookieContainer();

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // The bundle key here is the navigation object's type name, unlike the SoundCloud
            // page's hand-written key.
            if (parameters.Data.TryGetValue(nameof(ExternalUrlNavObject), out var json))
            {
                Url = new Uri(new Uri(ApiSettings.SiteUrl), JsonConvert.DeserializeObject<ExternalUrlNavObject>(json).Url).ToString();
            }
        }
    }
}
