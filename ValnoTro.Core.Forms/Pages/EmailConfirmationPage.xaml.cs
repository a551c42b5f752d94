/*
 * Closes this modal page when its view model sends "CloseEmailConfirmation". It listens only
 * between appearing and disappearing, and the bool carried by that message decides whether an
 * "OpenConfigureGenres" broadcast follows.
 */
using Xamarin.Forms.Xaml;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.ViewModels;
using ValnoTro.Core.Standard.Statics;
using Xamarin.Forms;

namespace ValnoTro.Core.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailConfirmationPage : BaseContentPage<EmailConfirmationViewModel>
    {
        public EmailConfirmationPage()
        {
            InitializeComponent();
        }

        #region Overrides

        protected override void OnAppearing()
        {
            // Subscribing here and unsubscribing in OnDisappearing keeps one subscription per
            // visible period, so repeated appearances don't stack callbacks.
            MessagingCenter.Subscribe<EmailConfirmationViewModel, bool>(this, "CloseEmailConfirmation", CloseEmailConfirmationCallback);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<EmailConfirmationViewModel, bool>(this, "CloseEmailConfirmation");
            base.OnDisappearing();
        }

        #endregion

        #region Callbacks

        private async void CloseEmailConfirmationCallback(EmailConfirmationViewModel obj, bool setupGenres)
        {
            // The pop is awaited before the genre request is sent, so the genre request goes out
            // only after this modal has closed.
            await Navigation.PopModalAsync();

            if (setupGenres)
                MessagingCenter.Send(new BroadcastMessage(), "OpenConfigureGenres", true);
        }

        #endregion
    }
}
