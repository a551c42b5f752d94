using FFImageLoading.Forms;
using ImageCircle.Forms.Plugin.Abstractions;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Forms.Views;
using ValnoTro.Core.Standard.Controls;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;

namespace ValnoTro.Core.Forms.Pages
{
	[MvxTabbedPagePresentation(TabbedPosition.Tab)]
	public partial class ProfilePage : BaseContentPage<ProfileViewModel>
	{
		public ProfilePage ()
		{
			InitializeComponent ();

			SetToolbarItemColor();
		}
	}
}
