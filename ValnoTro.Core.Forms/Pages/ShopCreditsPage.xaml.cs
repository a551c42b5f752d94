/*
 * A tab page for shop credits that opens modal screens when its view model sends messages. It
 * subscribes to "OpenReferralInfo" and "ShowProfile" each time it appears and unsubscribes when it
 * disappears, so it handles these messages only while it is shown. Each callback pushes a new
 * page, wrapped in a NavigationPage, as a modal.
 */
using System;
using MvvmCross.Forms.Presenters.Attributes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValnoTro.Core.Standard.ViewModels;
using MvvmCross;
using MvvmCross.ViewModels;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using Microsoft.AppCenter.Crashes;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxTabbedPagePresentation(TabbedPosition.Tab, WrapInNavigationPage = false)]
    public partial class ShopCreditsPage : Pages.Base.BaseContentPage<ShopCreditsViewModel>
	{
		public ShopCreditsPage()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			MessagingCenter.Subscribe<ShopCreditsViewModel>(this, "OpenReferralInfo", ReferralInfoCallback);
            MessagingCenter.Subscribe<ShopCreditsViewModel, ProfileNavObject>(this, "ShowProfile", ShowProfileCallback);
            base.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			// Removing both subscriptions here means the next OnAppearing does not add a second
			// handler for the same message.
			MessagingCenter.Unsubscribe<ShopCreditsViewModel>(this, "OpenReferralInfo");
			MessagingCenter.Unsubscribe<ShopCreditsViewModel, ProfileNavObject>(this, "ShowProfile");
			base.OnDisappearing();
		}

		private async void ReferralInfoCallback(ShopCreditsViewModel obj)
		{
			// The referral view model is loaded through the MvvmCross loader with an empty bundle
			// and no saved state, then assigned directly to the page.
			await Navigation.PushModalAsync(new NavigationPage(new ReferralInfoPage()
			{
				ViewModel = (Standard.ViewModels.ReferralInfoViewModel)Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(new MvxViewModelRequest(
								typeof(Standard.ViewModels.ReferralInfoViewModel),
								new MvxBundle(),
								null), null)
			}));
		}

        private void ShowProfileCallback(ShopCreditsViewModel arg1, ProfileNavObject navObject)
        {
            // A missing user is logged to App Center as a handled error, and no profile page is
            // opened.
            if (navObject.User == null)
            {
                Crashes.TrackError(new Exception("User is null when showing profile from ShopCreditsPage"));
                return;
            }

            Navigation.PushModalAsync(new NavigationPage(new ProfilePage(navObject)));
        }
    }
}
