/*
 * Lists the user's own campaigns and turns view-model messages into modal pages. On appearing, the
 * page subscribes to six MessagingCenter messages from MeCampaignsViewModel, and on disappearing
 * it removes them, so these messages open pages only while the tab is visible. Each handler wraps
 * its target page in a NavigationPage and pushes it modally. Tapping a row runs the view model's
 * PlayCommand with that row's item. Submitting a row shows an action sheet built from the item's
 * Actions dictionary and runs the command that was picked.
 */
using MvvmCross.Forms.Presenters.Attributes;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Linq;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxTabbedPagePresentation(TabbedPosition.Tab, WrapInNavigationPage = false)]
    public partial class MeCampaignsPage : BaseContentPage<MeCampaignsViewModel>
    {
        public MeCampaignsPage()
        {
            InitializeComponent(); 
        }

        protected override void OnAppearing()
        {
            // The subscriptions are made before base.OnAppearing and removed in OnDisappearing
            // under the same sender type, argument type and message name, because Unsubscribe only
            // matches on all three.
            MessagingCenter.Subscribe<MeCampaignsViewModel, SelectNavObject>(this, "ShowStartCampaign", StartCampaignCallback);
            MessagingCenter.Subscribe<MeCampaignsViewModel, EditCampaignNavObject>(this, "ShowEditCampaign", EditCampaignCallback);
            MessagingCenter.Subscribe<MeCampaignsViewModel, StopCampaignNavObject>(this, "ShowStopCampaign", StopCampaignCallback);
            MessagingCenter.Subscribe<MeCampaignsViewModel, ResumeCampaignNavObject>(this, "ShowResumeCampaign", ResumeCampaignCallback);
            MessagingCenter.Subscribe<MeCampaignsViewModel, BoostCampaignNavObject>(this, "ShowBoostCampaign", BoostCampaignCallback);
            // Both boost messages carry a BoostCampaignNavObject, so only the message name decides
            // whether BoostCampaignPage or FreeBoostCampaignPage opens.
            MessagingCenter.Subscribe<MeCampaignsViewModel, BoostCampaignNavObject>(this, "ShowFreeBoostCampaign", FreeBoostCampaignCallback);
            base.OnAppearing();
		    // MoveNext advances Campaigns by one each time the page appears, and the list scrolls,
		    // without animation, to whatever Current then holds. Once MoveNext returns false, no
		    // scroll happens.
		    if (this.ViewModel.Campaigns.MoveNext())
		    {
			    CampaignListView.ScrollTo(this.ViewModel.Campaigns.Current, ScrollToPosition.Start, false);
		    }
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<MeCampaignsViewModel, SelectNavObject>(this, "ShowStartCampaign");
            MessagingCenter.Unsubscribe<MeCampaignsViewModel, EditCampaignNavObject>(this, "ShowEditCampaign");
            MessagingCenter.Unsubscribe<MeCampaignsViewModel, StopCampaignNavObject>(this, "ShowStopCampaign");
            MessagingCenter.Unsubscribe<MeCampaignsViewModel, ResumeCampaignNavObject>(this, "ShowResumeCampaign");
            MessagingCenter.Unsubscribe<MeCampaignsViewModel, BoostCampaignNavObject>(this, "ShowBoostCampaign");
            MessagingCenter.Unsubscribe<MeCampaignsViewModel, BoostCampaignNavObject>(this, "ShowFreeBoostCampaign");
            base.OnDisappearing();
        }

        void StartCampaignCallback(BaseViewModel obj, SelectNavObject navObject)
        {
            Navigation.PushModalAsync(new NavigationPage(new SelectRootPage(navObject)));
        }

        void EditCampaignCallback(MeCampaignsViewModel obj, EditCampaignNavObject navObject)
        {
            Navigation.PushModalAsync(new NavigationPage(new EditCampaignPage(navObject)));
        }

        void StopCampaignCallback(MeCampaignsViewModel obj, StopCampaignNavObject navObject)
        {
            Navigation.PushModalAsync(new NavigationPage(new StopCampaignPage(navObject)));
        }

        void ResumeCampaignCallback(MeCampaignsViewModel obj, ResumeCampaignNavObject navObject)
        {
            // Resuming opens the configure flow, not a dedicated page: only Track and Playlist are
            // copied from the campaign into a new ConfigureCampaignNavObject.
            var configureNav = new ConfigureCampaignNavObject();
            configureNav.Track = navObject.RepostCampaign.Track;
            configureNav.Playlist = navObject.RepostCampaign.Playlist;
            Navigation.PushModalAsync(new NavigationPage(new ConfigureCampaignPage(configureNav)));
        }

        void BoostCampaignCallback(MeCampaignsViewModel obj, BoostCampaignNavObject navObject)
        {
            Navigation.PushModalAsync(new NavigationPage(new BoostCampaignPage(navObject)));
        }

        void FreeBoostCampaignCallback(MeCampaignsViewModel obj, BoostCampaignNavObject navObject)
        {
            Navigation.PushModalAsync(new NavigationPage(new FreeBoostCampaignPage(navObject)));
        }

        void CampaignListTemplate_OnTapped(object sender, EventArgs e)
        {
            // The tapped cell's BindingContext is the row item, and it becomes the PlayCommand
            // parameter.
            ViewModel.PlayCommand.Execute(((Cell)sender).BindingContext);
        }

        /// <summary>Offers what can be done with the campaign next, and does the one picked.</summary>
        async void CampaignListTemplate_OnOnSubmit(object sender, EventArgs e)
        {
            var item = (MeCampaignItemViewModel)((Cell)sender).BindingContext;
            // The sheet's buttons are the Actions keys. DisplayActionSheet returns the chosen
            // button text, "Cancel", or null when dismissed.
            var action = await DisplayActionSheet(item.RepostCampaign.TargetName, "Cancel", null, item.Actions.Keys.ToArray());
            // "Cancel" and null fail this check unless Actions has such a key, so dismissing runs
            // nothing.
            if (action != null && item.Actions.TryGetValue(action, out var command))
            {
                command.Execute(null);
            }
        }
    }
}
