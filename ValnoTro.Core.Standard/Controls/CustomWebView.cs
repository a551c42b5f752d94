using ValnoTro.Core.Standard.Statics;
using ValnoTro.Core.Standard.ViewModels;
using Xamarin.Forms;

namespace ValnoTro.Core.Standard.Controls
{
    /// <summary>
    /// A web view whose Source and Cookies the pages bind. In the SoundCloud sign-in, the app's own
    /// callback address, which no browser can open, is not loaded but handed to the sign-in's view model.
    /// </summary>
    public class CustomWebView : WebView
    {
        public CustomWebView()
        {
            Navigating += (sender, e) =>
            {
                if (BindingContext is SoundcloudWebAuthViewModel viewModel && e.Url.StartsWith(ApiSettings.SoundcloudCallbackUrl))
                {
                    e.Cancel = true;
                    viewModel.CallbackCommand.Execute(e.Url);
                }
            };
        }
    }
}
