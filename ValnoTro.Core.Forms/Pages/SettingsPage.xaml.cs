/*
 * Turns messages from the settings view model into page navigation. Each message name maps to a
 * handler that loads a view model through the MvvmCross loader and pushes the matching page, while
 * logout closes the modal and broadcasts a logged-out message. Subscriptions are added when the
 * page appears and removed when it disappears, so the handlers react only while this page is
 * showing.
 */
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Statics;
using ValnoTro.Core.Standard.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using Newtonsoft.Json;
using MvvmCross;
using MvvmCross.ViewModels;

namespace ValnoTro.Core.Forms.Pages
{
    public partial class SettingsPage : BaseContentPage<SettingsViewModel>
    {
        public SettingsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Only messages sent by a SettingsViewModel reach these handlers, and each string must
            // match the name the view model sends.
            MessagingCenter.Subscribe<SettingsViewModel>(this, "OpenGettingStartedGuide", GettingStartedCallback);
            MessagingCenter.Subscribe<SettingsViewModel>(this, "OpenWalkthrough", WalkthroughCallback);
            MessagingCenter.Subscribe<SettingsViewModel>(this, "OpenProfileSettings", ProfileSettingsCallback);
            MessagingCenter.Subscribe<SettingsViewModel>(this, "OpenConfigureGenres", ConfigureGenresCallback);
            MessagingCenter.Subscribe<SettingsViewModel>(this, "Logout", LogoutCallback);

            base.OnAppearing();
        }

		protected override void OnDisappearing()
		{
            // This pairs with OnAppearing, so the page stops handling settings messages once
            // another page covers it and resubscribes when it returns.
            MessagingCenter.Unsubscribe<SettingsViewModel>(this, "OpenGettingStartedGuide");
            MessagingCenter.Unsubscribe<SettingsViewModel>(this, "OpenWalkthrough");
            MessagingCenter.Unsubscribe<SettingsViewModel>(this, "OpenProfileSettings");
            MessagingCenter.Unsubscribe<SettingsViewModel>(this, "OpenConfigureGenres");
            MessagingCenter.Unsubscribe<SettingsViewModel>(this, "Logout");

			base.OnDisappearing();
		}

		/// <summary>
		/// The handler is async void because the subscription takes a plain Action callback, so no
		/// caller observes a failure from PushAsync.
		/// </summary>
		private async void GettingStartedCallback(SettingsViewModel obj)
        {
            var externalUrl = new ExternalUrlNavObject
            {
                Url = "/blog/getting-started-with-repostexchange"
            };

            // The navigation object travels as JSON under a key equal to its type name, and the
            // receiving view model reads it back by that key.
            var parameters = new Dictionary<string, string>
            {
                { nameof(ExternalUrlNavObject), JsonConvert.SerializeObject(externalUrl) }
            };

            // The loader builds the view model from the bundle before it is assigned to the page
            // and pushed. The as-cast yields null if the loader returns another type.
            await Navigation.PushAsync(new WebViewerPage
            {
                ViewModel = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel
                	(new MvxViewModelRequest(typeof(WebViewerViewModel), new MvxBundle(parameters), null), null) as WebViewerViewModel
            });
        }

        private async void WalkthroughCallback(SettingsViewModel obj)
		{
			await Navigation.PushAsync(new TutorialPage
			{
                ViewModel = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel
					(new MvxViewModelRequest(typeof(TutorialViewModel), new MvxBundle(), null), null) as TutorialViewModel
			});
        }

        private async void ProfileSettingsCallback(SettingsViewModel obj)
		{
			await Navigation.PushAsync(new UserSettingsPage
			{
                ViewModel = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel
					(new MvxViewModelRequest(typeof(UserSettingsViewModel), new MvxBundle(), null), null) as UserSettingsViewModel
			});
        }

		private async void ConfigureGenresCallback(SettingsViewModel obj)
		{
            // ShowTutorial is false here and is serialized into the bundle for
            // ConfigureGenresViewModel.
            var configGenres = new ConfigureGenresNavObject
            {
                ShowTutorial = false
            };

            var parameters = new Dictionary<string, string>
            {
                { nameof(ConfigureGenresNavObject), JsonConvert.SerializeObject(configGenres) }
            };

			await Navigation.PushAsync(new ConfigureGenresPage
			{
                ViewModel = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel
					(new MvxViewModelRequest(typeof(ConfigureGenresViewModel), new MvxBundle(parameters), null), null) as ConfigureGenresViewModel
			});
        }

        private async void LogoutCallback(SettingsViewModel obj)
        {
            // The pop is awaited first, so LoggedOut listeners run only after the modal has
            // closed.
            await Navigation.PopModalAsync();

            MessagingCenter.Send(new BroadcastMessage(), "LoggedOut");
        }
    }
}
