using MvvmCross.Forms.Presenters.Attributes;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.ViewModels;
using Xamarin.Forms;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxContentPagePresentation(WrapInNavigationPage = true, Animated = true)]
    public partial class AcceptRepostRequestPage : BaseContentPage<AcceptRepostRequestViewModel>
    {
		#region Construction

		public AcceptRepostRequestPage()
		{
			InitializeComponent();
		}

		#endregion
	}
}
