/*
 * A page bound to SoundcloudWebAuthViewModel that removes itself from the navigation stack when
 * any BaseViewModel sends "CloseSoundcloudAuthPage". It listens only between appearing and
 * disappearing.
 */
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.ViewModels;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace ValnoTro.Core.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoundcloudWebAuthPage : BaseContentPage<SoundcloudWebAuthViewModel>
    {
        public SoundcloudWebAuthPage()
        {
            this.InitializeComponent();
            // On Android, asks for the window to resize rather than pan when the soft keyboard
            // opens.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.SetWindowSoftInputModeAdjust(this, WindowSoftInputModeAdjust.Resize);
        }

        private void CloseSoundcloudCallback(BaseViewModel obj)
        {
            // The pop is not awaited, so the callback returns before navigation completes.
            Navigation.PopAsync();
        }

        protected override void OnAppearing()
        {
            MessagingCenter.Subscribe<BaseViewModel>(this, "CloseSoundcloudAuthPage", CloseSoundcloudCallback);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Without this, a hidden page would still react and pop whichever page is on top.
            MessagingCenter.Unsubscribe<BaseViewModel>(this, "CloseSoundcloudAuthPage");
            base.OnDisappearing();
        }
    }
}
