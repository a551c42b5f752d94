using MvvmCross.Forms.Presenters.Attributes;
using Newtonsoft.Json;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Helpers;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValnoTro.Core.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxTabbedPagePresentation(TabbedPosition.Tab, WrapInNavigationPage = false)]
    public partial class CampaignsPage : BaseContentPage<CampaignsViewModel>
    {
        public CampaignsPage()
        {
            this.InitializeComponent();
        }
    }
}
