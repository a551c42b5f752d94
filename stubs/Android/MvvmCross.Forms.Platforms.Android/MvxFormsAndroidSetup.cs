// Stand-in for MvvmCross.Forms.Platforms.Android (not served by any registry here): the setup that
// starts MvvmCross for a Forms app on Android, once per process. It makes a fresh container with the
// view model loader, the navigation service and the Forms page presenter, lets the head register its
// services, initialises the core app, makes the Forms app the current one, and runs the app start.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using MvvmCross.Forms.Presenters;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Forms.Platforms.Android.Core
{
    public abstract class MvxFormsAndroidSetup
    {
        private static readonly ConditionalWeakTable<global::Android.App.Application, MvxFormsAndroidSetup> Setups =
            new ConditionalWeakTable<global::Android.App.Application, MvxFormsAndroidSetup>();

        private bool _started;

        public Xamarin.Forms.Application FormsApplication { get; private set; }

        /// <summary>The setup of the activity's process: made on first use from the one setup class in the activity's assembly.</summary>
        internal static MvxFormsAndroidSetup For(global::Android.App.Activity activity)
            => Setups.GetValue(activity.Application, _ => (MvxFormsAndroidSetup)Activator.CreateInstance(
                activity.GetType().Assembly.GetTypes().Single(t => typeof(MvxFormsAndroidSetup).IsAssignableFrom(t) && !t.IsAbstract)));

        internal void EnsureInitialized()
        {
            if (FormsApplication != null)
            {
                return;
            }

            var ioc = MvxIoCContainer.Initialize();
            ioc.RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader());
            ioc.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService());
            InitializeFirstChance();
            CreateApp().Initialize();
            FormsApplication = CreateFormsApplication();
            Xamarin.Forms.Application.Current = FormsApplication;
            ioc.RegisterSingleton<IMvxViewPresenter>(new MvxFormsPagePresenter(FormsApplication));
        }

        /// <summary>Shows the app's first view model, the first time only; a failure is the main thread's to report.</summary>
        internal async void StartOnce()
        {
            if (!_started)
            {
                _started = true;
                await Mvx.IoCProvider.Resolve<IMvxAppStart>().Start();
            }
        }

        /// <summary>Where the head registers its own services, before the core app initialises.</summary>
        protected virtual void InitializeFirstChance()
        {
        }

        protected abstract MvxApplication CreateApp();

        protected abstract Xamarin.Forms.Application CreateFormsApplication();
    }

    public abstract class MvxFormsAndroidSetup<TApplication, TFormsApplication> : MvxFormsAndroidSetup
        where TApplication : MvxApplication, new()
        where TFormsApplication : Xamarin.Forms.Application, new()
    {
        protected override MvxApplication CreateApp() => new TApplication();

        protected override Xamarin.Forms.Application CreateFormsApplication() => new TFormsApplication();
    }
}
