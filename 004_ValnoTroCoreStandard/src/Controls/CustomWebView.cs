using Xamarin.Forms;

namespace ValnoTro.Core.Standard.Controls
{
    /// <summary>A web view whose Source and Cookies the pages bind.</summary>
    public class CustomWebView : WebView
    {
    }
}
