/*
 * Shows the members tab and turns "ShowRequestRepost" and "ShowProfile" messages from
 * MembersViewModel into modal pages, but only while the page is on screen. Clearing the search box
 * also runs the view model's search command.
 */
using System;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.ViewModels;
using MvvmCross.Forms.Presenters.Attributes;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using Xamarin;
using Microsoft.AppCenter.Crashes;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxTabbedPagePresentation(TabbedPosition.Tab, WrapInNavigationPage = false)]
    public partial class MembersPage : BaseContentPage<MembersViewModel>
    {
        public MembersPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing in OnDisappearing means only a visible page
            // reacts to these messages.
            MessagingCenter.Subscribe<MembersViewModel, SelectNavObject>(this, "ShowRequestRepost", StartRequestCallback);
            MessagingCenter.Subscribe<MembersViewModel, ProfileNavObject>(this, "ShowProfile", ShowProfileCallback);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // The message names and argument types must match those in OnAppearing, or the
            // subscription stays registered.
            MessagingCenter.Unsubscribe<MembersViewModel, SelectNavObject>(this, "ShowRequestRepost");
            MessagingCenter.Unsubscribe<MembersViewModel, ProfileNavObject>(this, "ShowProfile");
            base.OnDisappearing();
        }

        private void StartRequestCallback(BaseViewModel obj, SelectNavObject navObject)
        {
            // The NavigationPage wrapper gives the modal its own navigation stack, and the push is
            // not awaited.
            Navigation.PushModalAsync(new NavigationPage(new SelectRootPage(navObject)));
        }

        private void ShowProfileCallback(BaseViewModel obj, ProfileNavObject navObject)
        {
            Navigation.PushModalAsync(new NavigationPage(new ProfilePage(navObject)));
        }

        private void Search_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Only a null or empty new value runs the command, with a null parameter.
            if(string.IsNullOrEmpty(e.NewTextValue))
            {
                ViewModel.SearchCommand.Execute(null);
            }
        }
    }
}
