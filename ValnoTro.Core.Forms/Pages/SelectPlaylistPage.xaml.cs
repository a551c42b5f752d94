/*
 * Tabbed page for the select-playlist view model that listens, while visible, for two
 * MessagingCenter messages from that view model and opens a modal page for each: campaign setup
 * for a chosen playlist, or confirming a repost request. Handlers are registered in OnAppearing
 * and removed in OnDisappearing, so messages sent while the page is hidden open nothing.
 */
using System;
using MvvmCross.Forms.Presenters.Attributes;
using Xamarin.Forms;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.ViewModels;
using MvvmCross.ViewModels;
using ZendaVia.Web.Api.Models.Shared;
using ValnoTro.Core.Standard.Models.NavigationObjects;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxTabbedPagePresentation(TabbedPosition.Tab, WrapInNavigationPage = false)]
	public partial class SelectPlaylistPage : BaseContentPage<SelectPlaylistViewModel>
	{
		public SelectPlaylistPage ()
		{
			InitializeComponent ();
		}

        protected override void OnAppearing()
        {
            MessagingCenter.Subscribe<SelectPlaylistViewModel, Playlist>(
                this,
                "ShowConfigureCampaign",
                ConfigureCampaignCallback
            );
            MessagingCenter.Subscribe<SelectPlaylistViewModel, RequestRepostNavObject>(
                this,
                "ShowConfirmRequestRepost",
                RepostRequestCallback
            );
            base.OnAppearing();
        }

        void ConfigureCampaignCallback(SelectPlaylistViewModel obj, Playlist playlist)
        {
            // The playlist is wrapped in a ConfigureCampaignNavObject, and the page in a
            // NavigationPage so the modal has its own navigation stack.
            Navigation.PushModalAsync(
                new NavigationPage(
                    new ConfigureCampaignPage(
                        new ConfigureCampaignNavObject
                        {
                            Playlist = playlist
                        }
                    )
                )
            );
        }

        void RepostRequestCallback(SelectPlaylistViewModel obj, RequestRepostNavObject navObject)
        {
            // The view model's nav object is passed through unchanged.
            Navigation.PushModalAsync(
                new NavigationPage(
                    new RequestRepostPage(
                        navObject
                    )
                )
            );
        }

        protected override void OnDisappearing()
        {
            // Message names and type arguments must match the subscriptions exactly, or the
            // handlers stay registered.
            MessagingCenter.Unsubscribe<SelectPlaylistViewModel, Playlist>(
                this,
                "ShowConfigureCampaign"
            );
            MessagingCenter.Unsubscribe<SelectPlaylistViewModel, RequestRepostNavObject>(
                this,
                "ShowConfirmRequestRepost"
            );
            base.OnDisappearing();
        }
	}
}
