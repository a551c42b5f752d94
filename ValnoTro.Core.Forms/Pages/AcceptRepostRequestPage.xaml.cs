/*
 * Shows a repost request for acceptance and reacts to two messages from its view model: one pushes
 * a rate-repost page modally, the other pops this page's modal. It listens only while on screen,
 * subscribing in OnAppearing and unsubscribing in OnDisappearing with the same sender type,
 * argument type and message name. When built with a navigation object, it hands that object to the
 * view model as JSON in a bundle.
 */
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels;
using MvvmCross;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Forms.Pages.Base;
using System.Collections.Generic;
using Xamarin.Forms;
using MvvmCross.Forms.Presenters.Attributes;
using Xamarin.Forms.Xaml;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxContentPagePresentation(WrapInNavigationPage = true, Animated = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcceptRepostRequestPage : BaseContentPage<AcceptRepostRequestViewModel>
    {
		#region Construction

		public AcceptRepostRequestPage()
		{
			InitializeComponent();
		}

		#endregion

        protected override void OnAppearing()
        {
            MessagingCenter.Subscribe<AcceptRepostRequestViewModel>(this, "CloseAcceptRequestRepost", CloseAcceptRequestCallback);

            MessagingCenter.Subscribe<AcceptRepostRequestViewModel, RateRepostNavObject>(this, "ShowRateRepost", ShowRateRepostCallback);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<AcceptRepostRequestViewModel>(this, "CloseAcceptRequestRepost");
            MessagingCenter.Unsubscribe<AcceptRepostRequestViewModel, RateRepostNavObject>(this, "ShowRateRepost");

            base.OnDisappearing();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so InitializeComponent has run before
        /// ViewModel is set. The nav object reaches the view model only as a JSON string under the
        /// bundle key RepostRequestNavObject.
        /// </summary>
        public AcceptRepostRequestPage(RepostRequestNavObject navObject) : this()
        {
            var json = JsonConvert.SerializeObject(navObject);
            var parameters = new Dictionary<string, string> { { "RepostRequestNavObject", json } };
            var request = new MvxViewModelRequest(typeof(AcceptRepostRequestViewModel), new MvxBundle(parameters), null);
            ViewModel = (AcceptRepostRequestViewModel)Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null, null);
        }

        private void ShowRateRepostCallback(AcceptRepostRequestViewModel arg1, RateRepostNavObject navObject)
        {
            Navigation.PushModalAsync(new NavigationPage(new RateRepostPage(navObject)));
        }

        private async void CloseAcceptRequestCallback(AcceptRepostRequestViewModel obj)
        {
            await Navigation.PopModalAsync();
        }
    }
}
