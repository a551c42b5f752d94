/*
 * Shows the free boost campaign as a Xamarin.Forms page whose view model it builds itself from a
 * navigation object serialized to JSON, and pops itself off the modal stack when that view model
 * sends the close message while the page is visible.
 */
using MvvmCross;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValnoTro.Core.Forms.Pages
{
    public partial class FreeBoostCampaignPage : BaseContentPage<FreeBoostCampaignViewModel>
    {
        public FreeBoostCampaignPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The subscription lives only from appearing to disappearing, so a close message sent
            // while the page is hidden is ignored.
            MessagingCenter.Subscribe<FreeBoostCampaignViewModel>(this, "CloseFreeBoostCampaign", CloseFreeBoostCampaignCallback);

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<FreeBoostCampaignViewModel>(this, "CloseFreeBoostCampaign");

            base.OnDisappearing();
        }

        public FreeBoostCampaignPage(BoostCampaignNavObject navObject) : this()
        {
            var parameterDictionary = new Dictionary<string, string>
            {
                { "BoostCampaignNavObject", JsonConvert.SerializeObject(navObject) }
            };

            // Loading through the MvvmCross loader hands the view model the JSON under the
            // "BoostCampaignNavObject" key as its parameter bundle.
            ViewModel = (FreeBoostCampaignViewModel)Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(new MvxViewModelRequest(typeof(FreeBoostCampaignViewModel), new MvxBundle(parameterDictionary), null), null);
        }

        private async void CloseFreeBoostCampaignCallback(FreeBoostCampaignViewModel obj)
        {
            // Pops the topmost modal page.
            await Navigation.PopModalAsync();
        }
    }
}
