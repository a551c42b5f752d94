/*
 * Shows a modal Xamarin.Forms page backed by a RequestRepostViewModel built from a navigation
 * object. While the page is visible, a "CloseConfirmRequestRepost" message from that view model
 * closes the page and then broadcasts "PopAllModals".
 */
using Microsoft.AppCenter.Crashes;
using MvvmCross;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.Statics;
using ValnoTro.Core.Standard.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValnoTro.Core.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestRepostPage : BaseContentPage<RequestRepostViewModel>
    {
        public RequestRepostPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The subscription lasts only while the page is shown, so a hidden page ignores the
            // close message.
            MessagingCenter.Subscribe<RequestRepostViewModel>(this, "CloseConfirmRequestRepost", CloseRequestCallback);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<RequestRepostViewModel>(this, "CloseConfirmRequestRepost");
            base.OnDisappearing();
        }

        /// <summary>
        /// An error from the pop is reported to App Center instead of being thrown.
        /// </summary>
        async void CloseRequestCallback(RequestRepostViewModel obj)
        {
            try
            {
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string>()
                                {
                                    { "Action", "Failed to pop RequestRepostPage via PopModalAsync" }
                                });
            }
            // This runs even when the pop failed.
            MessagingCenter.Send(new BroadcastMessage(), "PopAllModals");
        }

        /// <summary>
        /// The navigation object is stored as JSON under "RequestRepostNavObject" and loaded
        /// through MvvmCross. If the loader returns another type, the "as" cast leaves ViewModel
        /// null.
        /// </summary>
        public RequestRepostPage(RequestRepostNavObject navObject) : this()
        {
            IDictionary<string, string> keyValuePairs = new Dictionary<string, string>();
            keyValuePairs.Add("RequestRepostNavObject", JsonConvert.SerializeObject(navObject));

            MvxBundle bundle = new MvxBundle(keyValuePairs);
            ViewModel = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(new MvxViewModelRequest(typeof(RequestRepostViewModel), bundle, null), null) as RequestRepostViewModel;
        }
    }

}
