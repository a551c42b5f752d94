// Stand-in for MvvmCross.Forms (not served by any registry here): pages whose view model is their
// BindingContext, told when they appear and disappear.
using MvvmCross.ViewModels;
using Xamarin.Forms;

namespace MvvmCross.Forms.Views
{
    public interface IMvxPage
    {
        object DataContext { get; set; }
        IMvxViewModel ViewModel { get; set; }
    }

    public class MvxContentPage : ContentPage, IMvxPage
    {
        public object DataContext { get => BindingContext; set => BindingContext = value; }
        public IMvxViewModel ViewModel { get => DataContext as IMvxViewModel; set => DataContext = value; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only ViewAppearing reaches the view model in this stub; MvvmCross pages also call
            // ViewAppeared right after it.
            ViewModel?.ViewAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Only ViewDisappearing reaches the view model in this stub; MvvmCross pages also call
            // ViewDisappeared right after it.
            ViewModel?.ViewDisappearing();
        }
    }

    public class MvxContentPage<TViewModel> : MvxContentPage where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel { get => DataContext as TViewModel; set => DataContext = value; }
    }

    public class MvxTabbedPage : TabbedPage, IMvxPage
    {
        public object DataContext { get => BindingContext; set => BindingContext = value; }
        public IMvxViewModel ViewModel { get => DataContext as IMvxViewModel; set => DataContext = value; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel?.ViewAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel?.ViewDisappearing();
        }
    }

    public class MvxTabbedPage<TViewModel> : MvxTabbedPage where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel { get => DataContext as TViewModel; set => DataContext = value; }
    }

    public class MvxCarouselPage : CarouselPage, IMvxPage
    {
        public object DataContext { get => BindingContext; set => BindingContext = value; }
        public IMvxViewModel ViewModel { get => DataContext as IMvxViewModel; set => DataContext = value; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel?.ViewAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel?.ViewDisappearing();
        }
    }

    public class MvxCarouselPage<TViewModel> : MvxCarouselPage where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel { get => DataContext as TViewModel; set => DataContext = value; }
    }
}
