/*
 * Login screen page that, while visible, waits for its view model to send a web authentication URL
 * and then pushes a web auth page to show it. The URL is wrapped in a navigation object,
 * serialized to JSON and passed through an MvvmCross bundle to the loaded view model. The hardware
 * back button is swallowed.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels;
using Xamarin.Forms;

namespace ValnoTro.Core.Forms.Pages
{
    public partial class LoginPage : BaseContentPage<LoginViewModel>
    {
        public LoginPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Paired with the Unsubscribe in OnDisappearing, so the callback runs only while this
            // page is on screen.
            MessagingCenter.Subscribe<LoginViewModel, string>(this, "LoginWithSoundcloud",
                LoginSoundcloudCallback);

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<LoginViewModel, string>(this, "LoginWithSoundcloud");

            base.OnDisappearing();
        }

        private async void LoginSoundcloudCallback(LoginViewModel arg1, string url)
        {
            // The receiving view model must read this exact key spelling to find the URL.
            var bundle = new Dictionary<string, string>
            {
                {
                    "SoundcoudWebAuthUrlToView",
                    JsonConvert.SerializeObject(new ExternalUrlNavObject {Url = url})
                }
            };

            // The view model is loaded here and assigned before the push, so the page has it when
            // shown.
            await Navigation.PushAsync(new SoundcloudWebAuthPage
            {
                ViewModel = MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.ViewModels.IMvxViewModelLoader>()
                    .LoadViewModel(
                        new MvvmCross.ViewModels.MvxViewModelRequest(typeof(SoundcloudWebAuthViewModel),
                            new MvvmCross.ViewModels.MvxBundle(bundle), null), null, null) as
                            SoundcloudWebAuthViewModel
            });
        }

        /// <summary>
        /// Precondition: the parent must be a NavigationPage, or the cast throws
        /// InvalidCastException.
        /// </summary>
        protected override void OnParentSet()
        {
            ((NavigationPage) Parent).BarTextColor = Color.White;

            base.OnParentSet();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the back button does not leave this
            // page.
            return true;
        }
    }
}
