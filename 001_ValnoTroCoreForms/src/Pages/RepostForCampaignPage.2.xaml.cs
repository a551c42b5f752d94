using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MvvmCross.Forms.Presenters.Attributes;

using Newtonsoft.Json.Linq;

using Humanizer;


using FFImageLoading.Forms;

using Plugin.Badge.Abstractions;

using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.ViewModels;
using ValnoTro.Core.Standard.Controls;

namespace ValnoTro.Core.Forms.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[MvxContentPagePresentation(WrapInNavigationPage = false)]
	[Xamarin.Forms.Internals.Preserve(AllMembers = true)]
	public partial class RepostForCampaignPage : BaseContentPage<RepostForCampaignViewModel>
    {
        public RepostForCampaignPage()
		{
			InitializeComponent ();
        }
    }
}
