using MvvmCross.Forms.Presenters.Attributes;

using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.ViewModels;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxTabbedPagePresentation(TabbedPosition.Tab, WrapInNavigationPage = false)]
    public partial class MeCampaignsPage : BaseContentPage<MeCampaignsViewModel>
    {

    }
}
