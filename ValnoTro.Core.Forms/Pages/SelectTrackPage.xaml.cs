/*
 * Hosts the track-selection tab and turns view-model messages into modal navigation. While the
 * page is visible it listens for two MessagingCenter messages from SelectTrackViewModel, each
 * handler pushes a modal page wrapped in a NavigationPage, and the subscriptions are removed when
 * the page disappears.
 */
using System;

using Xamarin.Forms;

using ZendaVia.Web.Api.Models.Shared;

using ValnoTro.Core.Standard.ViewModels;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using MvvmCross.Forms.Presenters.Attributes;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxTabbedPagePresentation(TabbedPosition.Tab, WrapInNavigationPage = false)]
    public partial class SelectTrackPage : ValnoTro.Core.Forms.Pages.Base.BaseContentPage<SelectTrackViewModel>
    {
        public SelectTrackPage()
        {
            InitializeComponent();
        }
        
        protected override void OnAppearing()
        {
            // Because subscriptions live only between OnAppearing and OnDisappearing, messages
            // sent while this tab is hidden are not handled here.
            MessagingCenter.Subscribe<SelectTrackViewModel, Track>(this, "ShowConfigureCampaign", ConfigureCampaignCallback);
            MessagingCenter.Subscribe<SelectTrackViewModel, RequestRepostNavObject>(this, "ShowConfirmRequestRepost", RepostRequestCallback);

            base.OnAppearing();
        }

        private void ConfigureCampaignCallback(SelectTrackViewModel obj, Track track)
        {
            // The push is not awaited, so the callback returns before the modal is shown.
            Navigation.PushModalAsync(new NavigationPage(new ConfigureCampaignPage(new ConfigureCampaignNavObject()
            {
                Track = track
            })));
        }

        private void RepostRequestCallback(SelectTrackViewModel obj, RequestRepostNavObject navObject)
        {
            Navigation.PushModalAsync(new NavigationPage(new RequestRepostPage(navObject)));
        }

        protected override void OnDisappearing()
        {
            // Message names and type arguments must match the Subscribe calls exactly for the
            // handlers to be removed.
            MessagingCenter.Unsubscribe<SelectTrackViewModel, Track>(this, "ShowConfigureCampaign");
            MessagingCenter.Unsubscribe<SelectTrackViewModel, RequestRepostNavObject>(this, "ShowConfirmRequestRepost");
            base.OnDisappearing();
        }
    }
}
