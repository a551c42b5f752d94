/*
 * Closes this modal page when its view model sends the close message, but only while the page is
 * on screen.
 */
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValnoTro.Core.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReferralInfoPage : BaseContentPage<ReferralInfoViewModel>
    {
        public ReferralInfoPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Subscribing on appearing and unsubscribing on disappearing means a page that has
            // left the screen no longer reacts to the message.
            MessagingCenter.Subscribe<ReferralInfoViewModel>(this, "CloseReferralInfo", CloseReferralInfoCallback);

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<ReferralInfoViewModel>(this, "CloseReferralInfo");

            base.OnDisappearing();
        }

        void CloseReferralInfoCallback(ReferralInfoViewModel obj)
        {
            // Pops the topmost modal page, so this page must have been pushed modally.
            Navigation.PopModalAsync();
        }
    }
}
