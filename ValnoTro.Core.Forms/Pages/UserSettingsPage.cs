/*
 * Pops this page off the modal navigation stack when a UserSettingsViewModel sends
 * "CloseProfileSettings", listening only while the page is on screen.
 */
using System;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.ViewModels;
using Xamarin.Forms;

namespace ValnoTro.Core.Forms.Pages
{
    public partial class UserSettingsPage : BaseContentPage<UserSettingsViewModel>
	{
		public UserSettingsPage()
		{
			InitializeComponent();
		}

        protected override void OnAppearing ()
        {
            // Subscribing here and unsubscribing on disappearing keeps a hidden page from reacting
            // to the message.
            MessagingCenter.Subscribe<UserSettingsViewModel>(this, "CloseProfileSettings", CloseProfileSettingsCallback);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<UserSettingsViewModel>(this, "CloseProfileSettings");
            base.OnDisappearing();
        }

        void CloseProfileSettingsCallback (UserSettingsViewModel obj)
        {
            // Closes the page only if it was pushed modally.
            Navigation.PopModalAsync();
        }
    }
}
