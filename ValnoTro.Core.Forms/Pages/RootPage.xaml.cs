/*
 * Root tab page whose constructor subscribes to MessagingCenter messages that switch tabs or push
 * and pop modal pages for login, settings, genre setup, walkthrough and email confirmation.
 * Callbacks that need a view model load it through the MvvmCross view model loader, passing a
 * navigation object serialized to JSON in a string bundle under a fixed key. Login checks look at
 * the modal stack to avoid stacking a second login page. Dispose removes the eight subscriptions
 * made in the constructor, so it must run before the page is dropped or the callbacks stay
 * registered against it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using MvvmCross;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.Statics;
using ValnoTro.Core.Standard.ViewModels;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxTabbedPagePresentation(TabbedPosition.Root)]
    public partial class RootPage : BaseTabPage<RootViewModel>, IDisposable
    {
        #region Instance vars

        /// <summary>
        /// Holds the NavigationPage most recently pushed around a LoginPage, by either the logout
        /// path or the show-login path; the code only assigns it.
        /// </summary>
        private NavigationPage _navPopup;
        /// <summary>
        /// Set to false after the first OnAppearing, so the initial view models are shown once even
        /// when the page appears again after a modal closes.
        /// </summary>
        private bool _firstTime = true;

        #endregion
        #region Instantiation

        public RootPage()
        {
            InitializeComponent();

	        // Each subscription here has a matching Unsubscribe in Dispose with the same sender
	        // type, argument type and message name; a mismatch in any of these would leave the
	        // callback registered.
	        MessagingCenter.Subscribe<BaseViewModel, ZendaVia.Web.Api.Models.Users.CurrentUserLegacy>(
		        this, 
		        "Authenticated",
		        AuthenticatedCallback);

            MessagingCenter.Subscribe<BroadcastMessage>(
                this,
                "LoggedOut",
                LogOutCallback);

            MessagingCenter.Subscribe<RootViewModel>(
                this,
                "ShowSettings",
                ShowSettingsCallback);

            MessagingCenter.Subscribe<RootViewModel>(
                this,
                "ShowLogin",
                ShowLoginCallback);

            MessagingCenter.Subscribe<BroadcastMessage, bool>(
                this,
                "OpenConfigureGenres",
                ConfigureGenresCallback);

            MessagingCenter.Subscribe<BroadcastMessage>(
                this,
                "OpenWalkthrough",
                OpenWalkthroughCallback);

	        MessagingCenter.Subscribe<UrlResolverService, string>(
		        this,
		        "RootNavigate",
		        RootNavigateCallback);
            
            // The lambda turns the Task-returning static method into the Action the subscription
            // expects; the returned Task is not awaited by the sender.
            MessagingCenter.Subscribe<BroadcastMessage>(
                this,
                "PopAllModals",
                obj => PopAllModalsCallback(obj));
        }



        #endregion

        #region Callbacks

        protected override void OnAppearing()
        {
	        base.OnAppearing();
	        
	        if (_firstTime)
	        {
		        // The command is started without awaiting it, and the flag is cleared right after
		        // it starts.
		        ViewModel.ShowInitialViewModelsCommand.ExecuteAsync();
		        _firstTime = false;
	        }
        }

        private void RootNavigateCallback(UrlResolverService obj, string viewModelName)
        {
            try
            {
                // Maps a view model name to a tab by fixed position in Children, for example
                // MembersViewModel selects the third tab at index 2. Names not listed leave the
                // current tab unchanged.
                switch (viewModelName)
                {
                    case nameof(RepostRequestsViewModel):
                        CurrentPage = Children[3];
                        break;
                    case nameof(MembersViewModel):
                        CurrentPage = Children[2];
                        break;
                    case nameof(MeCampaignsViewModel):
                        CurrentPage = Children[1];
                        break;
                }
            }
            catch (Exception e)
            {
                // An index out of range, for example when fewer than four tabs exist and
                // RepostRequestsViewModel is asked for, ends up here and is reported to App Center
                // instead of crashing.
                Crashes.TrackError(e, new Dictionary<string, string>
                {
                    {"Action", $"Failed to do RootNavigateCallback, to view {viewModelName}"}
                });
            }
        }

        private static async Task PopAllModalsCallback(BroadcastMessage obj)
        {
            // The count is taken once before the loop, so exactly that many pops are tried even if
            // the stack changes meanwhile; with an empty stack nothing is popped.
            var numModals = Application.Current.MainPage.Navigation.ModalStack.Count;
            
            for (var currModal = 0; currModal < numModals; currModal++)
            {
                try
                {
                    // Each pop is awaited in turn without animation; a failed pop is reported and
                    // the loop moves on to the next attempt.
                    await Application.Current.MainPage.Navigation.PopModalAsync(false);
                }
                catch (Exception e)
                {
                    Crashes.TrackError(e, new Dictionary<string, string>
                    {
                        {"Action", "Failed to pop Modal via PopAllModalsCallback"}
                    });
                }
            }
        }

        async void DoLogOut()
        {
            // Returns to the first tab so the app reopens on it after the next login.
            if (Children.Any())
            {
                CurrentPage = Children.First();
            }

            if (Navigation.ModalStack.Any())
            {
                var firstModal = Navigation.ModalStack.First();

                // Only the bottom modal is checked; if it is already the login page, nothing more
                // is pushed, which keeps a second login page off the stack.
                if (firstModal is NavigationPage navPage &&
                    navPage.CurrentPage.GetType() == typeof(LoginPage))
                {
                    return;
                }

                // Pops just the top modal before pushing the login page; any deeper modals stay
                // beneath it.
                await Navigation.PopModalAsync();
            }

            _navPopup = new NavigationPage(new LoginPage());

            await Navigation.PushModalAsync(_navPopup, false);
        }

        async void LogOutCallback(object obj)
        {
            // The timer waits 1500 ms and runs DoLogOut once, because the callback returns false
            // and so stops the timer.
            Device.StartTimer(TimeSpan.FromMilliseconds(1500), delegate { DoLogOut(); return false; });
        }

        async void AuthenticatedCallback(BaseViewModel sender, ZendaVia.Web.Api.Models.Users.CurrentUserLegacy currentUser)
        {
	        if (Navigation.ModalStack.Any())
	        {
		        // Only the top modal is checked; when it is the login or SoundCloud web auth page,
		        // it is closed once the user has authenticated.
		        if (Navigation.ModalStack.Last() is NavigationPage navPage)
		        {
			        //If we authenticate from the login screen, close that
			        var currentPage = navPage.CurrentPage;

			        if (currentPage.GetType() == typeof(LoginPage) ||
                        currentPage.GetType() == typeof(SoundcloudWebAuthPage))
			        {
				        await Navigation.PopModalAsync();
			        }
		        }
	        }

	        // The email prompt is shown only when no modal remains open. If another modal still
	        // sits below the closed login page, the prompt is skipped.
	        if (!Navigation.ModalStack.Any())
            {
                // A user whose email is unconfirmed or invalid gets the confirmation page; one
                // with both flags true gets nothing pushed.
                if (!currentUser.EmailConfirmed || !currentUser.EmailValid)
                {
                    var emailConfirmationNavObject = new EmailConfirmationNavObject
                    {
                        CurrentUser = currentUser
                    };

                    var args = new Dictionary<string, string>
                    {
                        {"EmailConfirmationNavObject", JsonConvert.SerializeObject(emailConfirmationNavObject)}
                    };

                    // The view model is created through the loader with the serialized user in its
                    // bundle and set on the page before the push, so the page has its data when
                    // shown.
                    await Navigation.PushModalAsync(new NavigationPage(new EmailConfirmationPage
                    {
                        ViewModel = (EmailConfirmationViewModel)Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(
                            new MvxViewModelRequest(typeof(EmailConfirmationViewModel),
                                new MvxBundle(args),
                                null),
                            null, null)
                    }));
                }
            }
        }

        void ShowSettingsCallback(RootViewModel obj)
        {
            // Each ShowSettings message pushes a new settings page; there is no check for one
            // already open.
            Navigation.PushModalAsync(new NavigationPage(new SettingsPage()));
        }

        void ShowLoginCallback(RootViewModel obj)
        {
            if (Navigation.ModalStack.Any())
            {
                // Like DoLogOut, this checks only the bottom modal for a login page; unlike it,
                // nothing is popped before the push.
                if (Navigation.ModalStack.First() is NavigationPage navPage &&
                    navPage.CurrentPage.GetType() == typeof(LoginPage))
                {
                    return;
                }
            }

            _navPopup = new NavigationPage(new LoginPage());

            Navigation.PushModalAsync(_navPopup, false);
        }

        void ConfigureGenresCallback(object obj, bool showTutorial)
        {
            // The tutorial flag from the message is passed on to the genre view model through the
            // serialized navigation object.
            var configureGenresNavObject = new ConfigureGenresNavObject
            {
                ShowTutorial = showTutorial
            };

            var args = new Dictionary<string, string>
            {
                {"ConfigureGenresNavObject", JsonConvert.SerializeObject(configureGenresNavObject)}
            };

            Navigation.PushModalAsync(new NavigationPage(new ConfigureGenresPage
            {
                ViewModel = (ConfigureGenresViewModel)Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(
                    new MvxViewModelRequest(typeof(ConfigureGenresViewModel),
                        new MvxBundle(args),
                        null),
                    null, null)
            }));
        }

        void OpenWalkthroughCallback(object obj)
        {
            // Unlike the other modals, the tutorial page is pushed bare, without a NavigationPage
            // around it, and its view model gets an empty bundle.
            Navigation.PushModalAsync(new TutorialPage()
            {
                ViewModel = (TutorialViewModel) Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(
                    new MvxViewModelRequest(typeof(TutorialViewModel),
                        new MvxBundle(),
                        null),
                    null, null)
            });
        } 

        /// <summary>
        /// This cast requires the parent to be a NavigationPage; any other parent throws here. A
        /// removal (no parent) sets nothing.
        /// </summary>
        protected override void OnParentSet()
        {
            if (Parent != null)
            {
                ((NavigationPage)Parent).BarTextColor = Color.White;
            }

            base.OnParentSet();
        }
        #endregion Callbacks

        
        #region Disposal

        /// <summary>
        /// Removes all eight subscriptions with the same type arguments used when subscribing.
        /// </summary>
        public void Dispose()
        {
            //Turn off messaging center
            MessagingCenter.Unsubscribe<BaseViewModel, ZendaVia.Web.Api.Models.Users.CurrentUserLegacy>(this, "Authenticated");
            MessagingCenter.Unsubscribe<BroadcastMessage>(this, "LoggedOut");
            MessagingCenter.Unsubscribe<RootViewModel>(this, "ShowSettings");
            MessagingCenter.Unsubscribe<RootViewModel>(this, "ShowLogin");
            MessagingCenter.Unsubscribe<BroadcastMessage, bool>(this, "OpenConfigureGenres");
            MessagingCenter.Unsubscribe<BroadcastMessage>(this, "OpenWalkthrough");
            MessagingCenter.Unsubscribe<UrlResolverService, string>(this, "RootNavigate");
            MessagingCenter.Unsubscribe<BroadcastMessage>(this, "PopAllModals");
        }

        #endregion Disposal
    }
}
