using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.IoC;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Commands;
using ValnoTro.Core.Standard.ViewModels;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Controls;
using MvvmCross.ViewModels;
using MvvmCross;
using ValnoTro.Core.Standard.Models.NavigationObjects;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxTabbedPagePresentation(TabbedPosition.Tab, WrapInNavigationPage = false)]
    public partial class RepostRequestsPage : BaseContentPage<RepostRequestsViewModel>
    {
        public RepostRequestsPage()
	    {
	        InitializeComponent();
        }

        protected override void OnAppearing()
        {
            MessagingCenter.Subscribe<RepostRequestsViewModel, RepostRequestNavObject>(this, "ShowAcceptRepostRequest", AcceptRepostCallback);
            MessagingCenter.Subscribe<RepostRequestsViewModel, RepostRequestNavObject>(this, "ShowRejectRepostRequest", RejectRepostCallback);
            MessagingCenter.Subscribe<RepostRequestsViewModel>(this, "OpenProfileSettings", ProfileSettingsCallback);

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<RepostRequestsViewModel, RepostRequestNavObject>(this, "ShowAcceptRepostRequest");
            MessagingCenter.Unsubscribe<RepostRequestsViewModel, RepostRequestNavObject>(this, "ShowRejectRepostRequest");
            MessagingCenter.Unsubscribe<RepostRequestsViewModel>(this, "OpenProfileSettings");

            base.OnDisappearing();
        }

        void AcceptRepostCallback(RepostRequestsViewModel sender, RepostRequestNavObject navObject)
        {
            Navigation.PushModalAsync(new NavigationPage(new AcceptRepostRequestPage(navObject)));
        }

        void RejectRepostCallback(RepostRequestsViewModel sender, RepostRequestNavObject navObject)
        {
            Navigation.PushModalAsync(new NavigationPage(new RejectRepostRequestPage(navObject)));
        }

        async void ProfileSettingsCallback(RepostRequestsViewModel sender)
        {
            //assign viewmodel to the view via code
            var userSettingsViewModel = (UserSettingsViewModel)Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(new MvxViewModelRequest(typeof(UserSettingsViewModel), new MvxBundle(), null), null);
            await Navigation.PushModalAsync(new NavigationPage(new UserSettingsPage() { ViewModel = userSettingsViewModel }));
        }
    }
}
