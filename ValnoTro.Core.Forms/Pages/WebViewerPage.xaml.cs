/*
 * Code-behind for the web viewer page; its layout is loaded from the matching XAML.
 */
using ValnoTro.Core.Standard.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValnoTro.Core.Forms.Pages
{
    ///<inheritdoc cref="Xamarin.Forms.ContentPage" />
    public partial class WebViewerPage
    {
        public WebViewerPage()
        {
            this.InitializeComponent();
        }
    }
}
