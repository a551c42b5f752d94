using System;

namespace ValnoTro.Core.Standard.Statics
{
    /// <summary>Where the web API and the web site are, and the SoundCloud sign-in that ends in the app.</summary>
    public static class ApiSettings
    {
        /// <summary>Where SoundCloud sends the browser back, with a code, once the member has signed in.</summary>
        public const string SoundcloudCallbackUrl = "valnotro://soundcloud/callback";

        /// <summary>The API's base address: VALNOTRO_API_URL where set, else the stand-in on this machine.</summary>
        public static string BaseUrl { get; set; } = Environment.GetEnvironmentVariable("VALNOTRO_API_URL") ?? "http://localhost:5080";

        /// <summary>The web site's address, against which its pages' relative addresses resolve: VALNOTRO_SITE_URL where set, else this machine.</summary>
        public static string SiteUrl { get; set; } = Environment.GetEnvironmentVariable("VALNOTRO_SITE_URL") ?? "http://localhost:5080";

        /// <summary>SoundCloud's sign-in page; the state comes back unchanged with the code.</summary>
        public static string SoundcloudSignInUrl(string state)
            => $"{BaseUrl.TrimEnd('/')}/connect/soundcloud?response_type=code&redirect_uri={Uri.EscapeDataString(SoundcloudCallbackUrl)}&state={Uri.EscapeDataString(state)}";
    }
}
