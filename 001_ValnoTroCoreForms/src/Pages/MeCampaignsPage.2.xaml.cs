using MvvmCross.Forms.Presenters.Attributes;
using ValnoTro.Core.Forms.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValnoTro.Core.Standard.ViewModels;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxTabbedPagePresentation(TabbedPosition.Tab, WrapInNavigationPage = false)]
    public partial class MeCampaignsPage : BaseContentPage<MeCampaignsViewModel>
    {
        public MeCampaignsPage()
        {
            InitializeComponent();
        }

	    protected override void OnAppearing()
	    {
		    base.OnAppearing();
		    if (this.ViewModel.Campaigns.MoveNext())
		    {
			    CampaignListView.ScrollTo(this.ViewModel.Campaigns.Current, ScrollToPosition.Start, false);
		    }
		}
    }
}
