using System;
using ValnoTro.Core.Standard.Controls;
using ValnoTro.Core.Forms.Pages.Base;
using Xamarin.Forms;
using ValnoTro.Core.Standard.ViewModels;
using Newtonsoft.Json;
using MvvmCross;
using System.Collections.Generic;
using MvvmCross.ViewModels;
using MvvmCross.Commands;
using ValnoTro.Core.Standard.Models.NavigationObjects;

namespace ValnoTro.Core.Forms.Pages {
    public partial class RepostForCampaignPage : BaseContentPage<RepostForCampaignViewModel> {

        protected override void OnAppearing() {
            MessagingCenter.Subscribe<RepostForCampaignViewModel>(this, "CloseRepostForCampaign", CloseRepostForCampaignCallback);
            MessagingCenter.Subscribe<RepostForCampaignViewModel, RateRepostNavObject>(this, "ShowRateRepost", ShowRateRepostCallback);
            base.OnAppearing();
        }

        protected override void OnDisappearing() {
            MessagingCenter.Unsubscribe<RepostForCampaignViewModel>(this, "CloseRepostForCampaign");
            MessagingCenter.Unsubscribe<RepostForCampaignViewModel, RateRepostNavObject>(this, "ShowRateRepost");
            base.OnDisappearing();
        }

        public RepostForCampaignPage(RepostForCampaignNavObject navObject) : this() {
            var args = new Dictionary<string, string>() {
                {"RepostForCampaignNavObject",JsonConvert.SerializeObject(navObject) }
            };
            ViewModel = (RepostForCampaignViewModel)Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(new MvxViewModelRequest(typeof(RepostForCampaignViewModel), new MvxBundle(args), null), null, null);
        }

        private void ShowRateRepostCallback(RepostForCampaignViewModel arg1, RateRepostNavObject navObject) {
            Navigation.PushModalAsync(new NavigationPage(new RateRepostPage(navObject)));
        }

        private async void CloseRepostForCampaignCallback(RepostForCampaignViewModel obj) {
            try {
                await Navigation.PopModalAsync();
            } catch (Exception) {
                // ignored
            }
        }
    }
}
