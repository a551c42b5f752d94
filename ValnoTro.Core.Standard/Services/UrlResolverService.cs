using System;
using ValnoTro.Core.Standard.ViewModels;
using Xamarin.Forms;

namespace ValnoTro.Core.Standard.Services
{
    /// <summary>Opens the tab a push link points at, judged from the link's path: requests, members or campaigns.</summary>
    public class UrlResolverService : IUrlResolverService
    {
        public void HandleUrl(string url)
        {
            var path = (Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri.AbsolutePath : url).ToLowerInvariant();
            var viewModel = path.Contains("request") ? nameof(RepostRequestsViewModel)
                : path.Contains("member") ? nameof(MembersViewModel)
                : path.Contains("campaign") ? nameof(MeCampaignsViewModel)
                : null;

            if (viewModel != null)
            {
                MessagingCenter.Send<UrlResolverService, string>(this, "RootNavigate", viewModel);
            }
        }
    }
}
