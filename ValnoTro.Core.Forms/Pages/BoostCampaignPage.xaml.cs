/*
 * Hosts the boost campaign screen as a modal page and closes it when its view model sends a
 * "CloseBoostCampaign" message. The nav object is passed to the view model as JSON, and the
 * message subscription is tied to the page's visible lifetime.
 */
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Helpers;
using MvvmCross.ViewModels;
using MvvmCross;
using Newtonsoft.Json;
using Microsoft.AppCenter.Crashes;

namespace ValnoTro.Core.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoostCampaignPage : BaseContentPage<ValnoTro.Core.Standard.ViewModels.BoostCampaignViewModel>
    {
        public BoostCampaignPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The handler is registered for any BoostCampaignViewModel sender, not just this
            // page's own view model, and is removed again in OnDisappearing so the page only
            // reacts while it is shown.
            MessagingCenter.Subscribe<BoostCampaignViewModel>(
                this,
                "CloseBoostCampaign",
                CloseBoostCampaignCallback);

            base.OnAppearing();
        }


        protected override void OnDisappearing()
        {
            // Unsubscribe
            MessagingCenter.Unsubscribe<BoostCampaignViewModel>(
                this,
                "CloseBoostCampaign");

            base.OnDisappearing();
        }

        /// <summary>
        /// The nav object is serialized to a JSON string because the MvxBundle stores string
        /// values. The view model is then loaded through the MvvmCross loader, which hands it that
        /// bundle under the "BoostCampaignNavObject" key.
        /// </summary>
        public BoostCampaignPage(BoostCampaignNavObject navObject) : this()
        {
            // Set the ViewModel
            var parameterDictionary = new Dictionary<string, string>
            {
                {"BoostCampaignNavObject", JsonConvert.SerializeObject(navObject)}
            };

            ViewModel = (BoostCampaignViewModel)Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(
                new MvxViewModelRequest(typeof(BoostCampaignViewModel),
                    new MvxBundle(parameterDictionary), null), null, null);
        }

        /// <summary>
        /// This is async void because it is a message callback, so nothing awaits it. A failed pop
        /// is therefore caught and reported to App Center rather than left to escape the handler.
        /// </summary>
        private async void CloseBoostCampaignCallback(BoostCampaignViewModel obj)
        {
            try
            {
                await this.Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex,
                    new Dictionary<string, string>
                        {{"Action", "Failed to pop BoostCampaignPage via PopModalAsync"}});
            }
        }
    }
}
