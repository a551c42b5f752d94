using System;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels;
using MvvmCross.Forms.Presenters.Attributes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxTabbedPagePresentation(Position = TabbedPosition.Tab, WrapInNavigationPage = false)]
    public partial class CampaignsPage : BaseContentPage<CampaignsViewModel>
    {
        public CampaignsPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            MessagingCenter.Subscribe<CampaignsViewModel, RepostForCampaignNavObject>(this, "ShowRepostForCampaign", RepostForCampaignCallback);
            MessagingCenter.Subscribe<CampaignsViewModel, ProfileNavObject>(this, "ShowProfile", ShowProfileCallback);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<CampaignsViewModel, RepostForCampaignNavObject>(this, "ShowRepostForCampaign");
            MessagingCenter.Unsubscribe<CampaignsViewModel, ProfileNavObject>(this, "ShowProfile");
            base.OnDisappearing();
        }

        private void RepostForCampaignCallback(CampaignsViewModel obj, RepostForCampaignNavObject navObject)
        {
            Navigation.PushModalAsync(new NavigationPage(new RepostForCampaignPage(navObject)));
        }

        private void ShowProfileCallback(CampaignsViewModel obj, ProfileNavObject navObject)
        {
            Navigation.PushModalAsync(new NavigationPage(new ProfilePage(navObject)));
        }

        void Search_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                ViewModel.SearchCommand.Execute(null);
            }
        }
    }
}
