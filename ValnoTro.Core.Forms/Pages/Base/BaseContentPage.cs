/*
 * Base content page for MvvmCross pages. It loads a view model of type T when the page is attached
 * without one, and it subscribes to that view model only between OnAppearing and OnDisappearing. A
 * change to Message pops up an alert through ShowMessageAsync, and every other change is passed to
 * the overridable ViewModelPropertyChanged. Each appearance is also reported to the analytics
 * service.
 */
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Forms.Views;
using MvvmCross.ViewModels;

using Xamarin.Forms;

using ValnoTro.Core.Forms.Extensions;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.ViewModels.Base;

namespace ValnoTro.Core.Forms.Pages.Base
{
    ///<inheritdoc cref="MvxContentPage" />
    public class BaseContentPage<T> : MvxContentPage<T> where T : BaseViewModel
    {
        /// <inheritdoc />
        protected override void OnParentSet()
        {
            if (DataContext == null)
            {
                var viewModelLoader = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>();

                // This runs before base.OnParentSet so that the base class sees the loaded view
                // model; null means no saved state is passed.
                DataContext = viewModelLoader.LoadViewModel(new MvxViewModelRequest(typeof(T)), null);
            }

            base.OnParentSet();
        }

        /// <inheritdoc />
        protected override void OnAppearing()
        {
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;

            // Re-raises every property so bindings pick up values that changed while the page was
            // hidden; the handler is already attached, so it receives this notification too.
            ViewModel.RaiseAllPropertiesChanged();

            var analytics = Mvx.IoCProvider.Resolve<IGoogleAnalyticsService>();
            analytics.TrackPage(ViewModel?.GetType().Name ?? "Unknown Page");

            base.OnAppearing();
        }

        /// <inheritdoc />
        protected override void OnDisappearing()
        {
            ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;

            base.OnDisappearing();
        }

        /// <summary>
        /// async void lets an event raise it; the alert is awaited so the handler finishes only
        /// after the user dismisses it.
        /// </summary>
        private async void ViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == nameof(BaseViewModel.Message))
            {
                await this.ShowMessageAsync(ViewModel.Message);
            }
            else
            {
                ViewModelPropertyChanged(propertyChangedEventArgs);
            }
        }

        /// <inheritdoc />
        public virtual void ViewModelPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Do nothing, we're done
        }

        protected virtual void OnNotify(object sender, string key, object[] parentValues)
        {
        }
    }
}
