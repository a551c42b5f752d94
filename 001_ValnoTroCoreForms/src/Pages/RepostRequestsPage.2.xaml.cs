using Xamarin.Forms;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.ViewModels;
using ValnoTro.Core.Standard.VisualElements;
using ValnoTro.Core.Standard.Extensions;
using MvvmCross.Forms.Presenters.Attributes;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxTabbedPagePresentation(TabbedPosition.Tab, WrapInNavigationPage = false)]
    public partial class RepostRequestsPage : BaseContentPage<RepostRequestsViewModel>
    {
    }
}
