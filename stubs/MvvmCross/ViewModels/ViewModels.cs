// Stand-in for MvvmCross (not served by any registry here): view models, their bundles and requests,
// the loader that builds a view model through the container, and the application start.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
    }

    public class MvxBundle : IMvxBundle
    {
        public MvxBundle() : this(null)
        {
        }

        public MvxBundle(IDictionary<string, string> data)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; }
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, IMvxBundle parameterBundle = null, IMvxBundle presentationBundle = null)
        {
            ViewModelType = viewModelType;
            ParameterValues = parameterBundle ?? new MvxBundle();
            PresentationValues = presentationBundle ?? new MvxBundle();
        }

        public Type ViewModelType { get; }
        public IMvxBundle ParameterValues { get; }
        public IMvxBundle PresentationValues { get; }
    }

    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The event fires at once on the calling thread here; MvvmCross by default marshals
        /// property-change notifications to the UI thread.
        /// </summary>
        public void RaisePropertyChanged([CallerMemberName] string whichProperty = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(whichProperty));

        /// <summary>An empty property name tells every listener that all properties changed.</summary>
        public void RaiseAllPropertiesChanged() => RaisePropertyChanged(string.Empty);

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }

    public interface IMvxViewModel : INotifyPropertyChanged
    {
        void Init(IMvxBundle parameters);
        Task Initialize();
        Task InitializeTask { get; set; }
        void ViewAppearing();
        void ViewDisappearing();
    }

    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public Task InitializeTask { get; set; } = Task.CompletedTask;

        public void Init(IMvxBundle parameters) => InitFromBundle(parameters);

        protected virtual void InitFromBundle(IMvxBundle parameters)
        {
        }

        public virtual Task Initialize() => Task.CompletedTask;

        public virtual void ViewAppearing()
        {
        }

        public virtual void ViewDisappearing()
        {
        }
    }

    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState, object navigationArgs = null);
    }

    /// <summary>Builds the view model through the container, hands it the request's bundle, then starts its initialisation.
    /// No saved state is kept by this stand-in.</summary>
    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState, object navigationArgs = null)
        {
            // navigationArgs is ignored, and after Init no ReloadState, Start or Prepare call
            // follows as in MvvmCross's loader, which also wraps Initialize in an MvxNotifyTask
            // instead of storing the bare Task.
            var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(request.ViewModelType);
            viewModel.Init(request.ParameterValues);
            viewModel.InitializeTask = viewModel.Initialize();
            return viewModel;
        }
    }

    public interface IMvxAppStart
    {
        Task Start();
    }

    public class MvxAppStart<TViewModel> : IMvxAppStart where TViewModel : IMvxViewModel
    {
        public Task Start() => Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<TViewModel>();
    }

    public abstract class MvxApplication
    {
        public virtual void Initialize()
        {
        }

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
            => Mvx.IoCProvider.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TViewModel>());
    }
}
