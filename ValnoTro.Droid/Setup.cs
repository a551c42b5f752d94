using System.Linq;
using MvvmCross;
using MvvmCross.Forms.Platforms.Android.Core;
using ValnoTro.Core.Forms.Pages;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Droid.Services;
using Xamarin.Forms;

namespace ValnoTro.Droid
{
    /// <summary>The MvvmCross setup of the head: the device's services, then the core app and the Forms app.</summary>
    public class Setup : MvxFormsAndroidSetup<Core.Standard.App, Core.Forms.App>
    {
        protected override void InitializeFirstChance()
        {
            // Singletons: MainActivity casts these back to their Android types to hand them the activity.
            Mvx.IoCProvider.RegisterSingleton<IAppService>(new AndroidAppService());
            Mvx.IoCProvider.RegisterSingleton<IRateService>(new AndroidRateService());
            Mvx.IoCProvider.RegisterSingleton<IGoogleAnalyticsService>(new AndroidGoogleAnalyticsService());
            Mvx.IoCProvider.RegisterSingleton<IBuildInfoService>(new AndroidBuildInfoService());
            Mvx.IoCProvider.RegisterSingleton<IAudioPlayer>(new AndroidAudioPlayer());
        }

        /// <summary>
        /// Back pops the page pushed on top, else the top modal; the login is never popped. True when
        /// a page was popped, false to leave back to the activity.
        /// </summary>
        public static bool HandleBackButton()
        {
            var mainPage = Application.Current?.MainPage;
            var modal = mainPage?.Navigation.ModalStack.LastOrDefault();
            var navigationPage = (modal ?? mainPage) as NavigationPage;
            if (navigationPage?.CurrentPage is LoginPage || modal is LoginPage)
            {
                return false;
            }

            if (navigationPage?.StackDepth > 1)
            {
                _ = navigationPage.PopAsync();
                return true;
            }

            if (modal == null)
            {
                return false;
            }

            _ = mainPage.Navigation.PopModalAsync();
            return true;
        }
    }
}
