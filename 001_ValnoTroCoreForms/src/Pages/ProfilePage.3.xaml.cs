using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.Forms.Presenters.Attributes;
using Humanizer;
using ValnoTro.Core.Standard.Extensions;
using ZendaVia.Web.Api.Models;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxTabbedPagePresentation(TabbedPosition.Tab)]
    public partial class ProfilePage : BaseContentPage<ProfileViewModel>
    {
		#region Properties

		#endregion
		#region Constructor

		public ProfilePage()
        {

            InitializeComponent();
        }

        public ProfilePage(ProfileViewModel viewmodel)
            : this()
        {
            this.ViewModel = viewmodel;
        }

		#endregion

		#region Overrides

		protected override void OnAppearing()
		{
			base.OnAppearing();
			LoadingControl.Show();
			this.ViewModel.LoadUser(res=> {
				LoadingControl.Hide();
			}, null);
		}

		protected override async void OnNotify(object sender, string key, object[] parentValues)
		{
			if(parentValues == null)
			{
				return;
			}
		}

		#endregion
	}
}
