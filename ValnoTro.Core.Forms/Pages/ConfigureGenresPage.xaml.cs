namespace ValnoTro.Core.Forms.Pages
{
    using Base;
    using Standard.Statics;
    using Standard.ViewModels;
    using Xamarin.Forms;

    public partial class ConfigureGenresPage : BaseContentPage<ConfigureGenresViewModel>
    {
        public ConfigureGenresPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Subscribes only while the page is visible, so a close request from the view model
            // pops this page only when it is on screen; the matching unsubscribe in OnDisappearing
            // keeps the page from being held as a subscriber after it leaves.
            MessagingCenter.Subscribe<ConfigureGenresViewModel, bool>(this, "CloseConfigureGenres", CloseConfigureGenresCallback);
            
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<ConfigureGenresViewModel, bool>(this, "CloseConfigureGenres");
            
            base.OnDisappearing();
        }
        
        private async void CloseConfigureGenresCallback(ConfigureGenresViewModel obj, bool showTutorial)
        {
            // Awaiting the pop first means the walkthrough request goes out only after this modal
            // page has closed.
            await Navigation.PopModalAsync();

            if (showTutorial)
            {
                MessagingCenter.Send(new BroadcastMessage(), "OpenWalkthrough");
            }
        }
    }
}
