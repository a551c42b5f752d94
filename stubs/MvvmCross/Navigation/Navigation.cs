// Stand-in for MvvmCross (not served by any registry here): navigation by view model, shown through
// the registered view presenter.
using System;
using System.Threading.Tasks;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationService
    {
        Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel;
        Task<bool> Navigate(Type viewModelType);
    }

    public class MvxNavigationService : IMvxNavigationService
    {
        public Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel => Navigate(typeof(TViewModel));

        public Task<bool> Navigate(Type viewModelType)
        {
            // No navigation events are raised around this in the stub, unlike MvvmCross's
            // navigation service.
            var request = new MvxViewModelRequest(viewModelType);
            var viewModel = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null);
            return Mvx.IoCProvider.Resolve<IMvxViewPresenter>().Show(request, viewModel);
        }
    }
}

namespace MvvmCross.Presenters
{
    public interface IMvxViewPresenter
    {
        Task<bool> Show(MvxViewModelRequest request, IMvxViewModel viewModel);
    }
}
