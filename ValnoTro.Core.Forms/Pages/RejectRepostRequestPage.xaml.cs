/*
 * Hosts the reject-repost-request view model as a Xamarin.Forms page and closes itself when that
 * view model sends the "CloseRejectRepostRequest" message. The navigation object reaches the view
 * model as JSON in an MvvmCross bundle, and the message subscription lasts only while the page is
 * shown.
 */
using System;
using System.Collections.Generic;
using MvvmCross;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels;
using Xamarin.Forms;

namespace ValnoTro.Core.Forms.Pages
{
    public partial class RejectRepostRequestPage : BaseContentPage<RejectRepostRequestViewModel>
    {
        public RejectRepostRequestPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing on disappearing keeps one live subscription per
            // appearance.
            MessagingCenter.Subscribe<RejectRepostRequestViewModel>(this, "CloseRejectRepostRequest", CloseRejectRequestCallback);

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<RejectRepostRequestViewModel>(this, "CloseRejectRepostRequest");

            base.OnDisappearing();
        }

        public RejectRepostRequestPage(RepostRequestNavObject navObject)
            : this()
        {
            // Bundle values are strings, so the navigation object travels serialized.
            var parameters = new Dictionary<String, String>
            {
                {"RepostRequestNavObject",JsonConvert.SerializeObject(navObject)}
            };

            // Loads the view model through the IoC-resolved loader, passing no saved state or
            // navigation arguments.
            ViewModel = (RejectRepostRequestViewModel)Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(new MvxViewModelRequest(typeof(RejectRepostRequestViewModel), new MvxBundle(parameters), null), null, null);
        }

        private async void CloseRejectRequestCallback(RejectRepostRequestViewModel obj)
        {
            // Pops the modal stack, so this page must have been pushed modally.
            await Navigation.PopModalAsync();
        }
    }
}
