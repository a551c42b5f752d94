using System;
using System.Collections.Generic;
using Xamarin.Forms;
using MvvmCross;
using MvvmCross.Forms.Views;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels;

namespace ValnoTro.Core.Forms.Pages
{
    public partial class EditCampaignPage : BaseContentPage<EditCampaignViewModel>
    {
        protected override void OnAppearing()
        {
            MessagingCenter.Subscribe<EditCampaignViewModel>(this, "CloseEditCampaign", CloseEditCampaignCallback);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<EditCampaignViewModel>(this, "CloseEditCampaign");
            base.OnDisappearing();
        }


        public EditCampaignPage(EditCampaignNavObject navObject)
            : this()
        {
            var navParams = new Dictionary<string, string>
            {
                { "EditCampaignNavObject", JsonConvert.SerializeObject(navObject) }
            };

            ViewModel =
                (EditCampaignViewModel)Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(
                    new MvxViewModelRequest(typeof(EditCampaignViewModel), new MvxBundle(navParams), null), null, null);
        }

        async void CloseEditCampaignCallback(EditCampaignViewModel obj)
        {
            await Navigation.PopModalAsync();
        }
    }
}
