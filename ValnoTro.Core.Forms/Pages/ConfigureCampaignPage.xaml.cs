/*
 * Hosts the campaign configuration view as a modal page and closes it when its view model sends a
 * close message. The parameterised constructor loads the view model through the MvvmCross loader,
 * passing the navigation object as JSON. The message subscription lasts only from appearing to
 * disappearing.
 */
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValnoTro.Core.Forms.Pages
{
    public partial class ConfigureCampaignPage : BaseContentPage<ConfigureCampaignViewModel>
    {
        public ConfigureCampaignPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing in OnDisappearing limits the close handler to the
            // time the page is shown.
            MessagingCenter.Subscribe<ConfigureCampaignViewModel>(this, "CloseConfigureCampaign", CloseConfigureCampaignCallback);

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<ConfigureCampaignViewModel>(this, "CloseConfigureCampaign");

            base.OnDisappearing();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent before the view model is assigned.
        /// </summary>
        public ConfigureCampaignPage(ConfigureCampaignNavObject navObject) : this()
        {
            // The bundle key is the type name, so reading the JSON back needs that same key.
            var paramBundle = new MvvmCross.ViewModels.MvxBundle(new System.Collections.Generic.Dictionary<string, string>
            {
                { nameof(ConfigureCampaignNavObject), Newtonsoft.Json.JsonConvert.SerializeObject(navObject) }
            });

            var request = new MvvmCross.ViewModels.MvxViewModelRequest(typeof(ConfigureCampaignViewModel), paramBundle, null);
            var loader = MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.ViewModels.IMvxViewModelLoader>();
            this.ViewModel = (ConfigureCampaignViewModel)loader.LoadViewModel(request, null, null);
        }

        private async void CloseConfigureCampaignCallback(ConfigureCampaignViewModel obj)
        {
            try
            {
                await Navigation.PopModalAsync();
            }
            catch (System.Exception)
            {
            }
        }
    }
}
