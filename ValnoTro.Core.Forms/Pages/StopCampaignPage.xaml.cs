/*
 * Shows a stop-campaign modal whose view model is loaded through MvvmCross from a navigation
 * object passed as JSON in a bundle. While visible, the page listens for a "CloseStopCampaign"
 * message from that view model type and closes itself.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels;

using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValnoTro.Core.Forms.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StopCampaignPage : Base.BaseContentPage<StopCampaignViewModel>
	{
		public StopCampaignPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Subscribing here and unsubscribing in OnDisappearing ties the listener to visibility, so
		/// a hidden page ignores close messages.
		/// </summary>
		protected override void OnAppearing()
		{
			// subscribe to being able to close this modal and stop the campaign
			MessagingCenter.Subscribe<StopCampaignViewModel>(this, "CloseStopCampaign", CloseStopCampaignCallback);

			base.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			// unsubscribe
			MessagingCenter.Unsubscribe<StopCampaignViewModel>(this, "CloseStopCampaign");

			base.OnDisappearing();
		}

		/// <summary>
		/// The navigation object travels as a JSON string under the "StopCampaignNavObject" key.
		/// </summary>
		public StopCampaignPage(StopCampaignNavObject navObject) : this()
		{
			var bundle = new Dictionary<string, string>() {
				{ "StopCampaignNavObject", JsonConvert.SerializeObject(navObject) }
			};

			var loader = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>();
			ViewModel = (StopCampaignViewModel)loader.LoadViewModel(new MvxViewModelRequest(typeof(StopCampaignViewModel), new MvxBundle(bundle), null), null);
		}

		/// <summary>
		/// The sending view model is ignored; any matching message pops the top modal page.
		/// </summary>
		private async void CloseStopCampaignCallback(StopCampaignViewModel obj)
		{
			await Navigation.PopModalAsync();
		}
	}
}
