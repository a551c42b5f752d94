// Stand-in for MvvmCross.Forms (not served by any registry here): the page presenter, which shows a
// view model's page where the page's presentation attribute says.
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using Xamarin.Forms;

namespace MvvmCross.Forms.Presenters
{
    /// <summary>
    /// Shows XViewModel as XPage, a page of the Forms app's assembly, with the view model as its
    /// DataContext. A Root tabbed page becomes the app's main page, in a NavigationPage; a Tab page is
    /// added to the root's tabs, in a NavigationPage when it wraps; any other page is pushed on the
    /// navigation on screen (the top modal's, else the main page's).
    /// </summary>
    public class MvxFormsPagePresenter : IMvxViewPresenter
    {
        private readonly Application _formsApplication;

        public MvxFormsPagePresenter(Application formsApplication)
        {
            _formsApplication = formsApplication;
        }

        public async Task<bool> Show(MvxViewModelRequest request, IMvxViewModel viewModel)
        {
            var viewModelName = viewModel.GetType().Name;
            var pageName = (viewModelName.EndsWith("ViewModel") ? viewModelName.Substring(0, viewModelName.Length - "ViewModel".Length) : viewModelName) + "Page";
            var pageType = _formsApplication.GetType().Assembly.GetTypes()
                .FirstOrDefault(t => t.Name == pageName && typeof(Page).IsAssignableFrom(t) && typeof(IMvxPage).IsAssignableFrom(t));
            if (pageType == null)
            {
                return false;
            }

            var page = (Page)Activator.CreateInstance(pageType);
            ((IMvxPage)page).DataContext = viewModel;
            var attribute = pageType.GetCustomAttribute<MvxPagePresentationAttribute>();
            if (attribute is MvxTabbedPagePresentationAttribute tabbed)
            {
                if (tabbed.Position == TabbedPosition.Root)
                {
                    _formsApplication.MainPage = new NavigationPage(page);
                    return true;
                }

                if (!((_formsApplication.MainPage as NavigationPage)?.RootPage is TabbedPage root))
                {
                    return false;
                }

                root.Children.Add(tabbed.WrapInNavigationPage
                    ? new NavigationPage(page) { Title = page.Title, IconImageSource = page.IconImageSource }
                    : page);
                return true;
            }

            var mainPage = _formsApplication.MainPage;
            await (mainPage.Navigation.ModalStack.LastOrDefault() ?? mainPage).Navigation.PushAsync(page, attribute?.Animated ?? true);
            return true;
        }
    }
}
