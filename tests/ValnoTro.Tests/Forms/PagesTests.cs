using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Forms.Views;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using ValnoTro.Core.Forms.Pages;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.ViewModels.Base;
using ValnoTro.Droid.Services;
using ValnoTro.Tests.Api;
using Xamarin.Forms;
using Xunit;

namespace ValnoTro.Tests.Forms
{
    [Collection(AppCollection.Name)]
    public class PagesTests
    {
        private static readonly PropertyInfo DynamicResources =
            typeof(Element).GetProperty("DynamicResources", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// Each page is made as its callers make it and put in a NavigationPage as the app shows it, which
        /// loads the view model of the pages that take none. A StaticResource the app lacks throws while
        /// the page is made; a DynamicResource, or one read in code, must also be found, list cells included.
        /// </summary>
        [Fact]
        public async Task EveryPageIsMadeWithItsViewModelAndFindsEveryResource()
        {
            Xamarin.Forms.Forms.Init();
            await Device.InvokeOnMainThreadAsync(() =>
            {
                // The core app and the head's Setup register their services; the loader is the MvvmCross setup's.
                MvxIoCContainer.Initialize().RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader());
                new ValnoTro.Core.Standard.App().Initialize();
                Mvx.IoCProvider.RegisterSingleton<IAppService>(new AndroidAppService());
                Mvx.IoCProvider.RegisterSingleton<IRateService>(new AndroidRateService());
                Mvx.IoCProvider.RegisterSingleton<IBuildInfoService>(new AndroidBuildInfoService());
                Application.Current = new ValnoTro.Core.Forms.App();

                var pages = new Page[]
                {
                    new AcceptRepostRequestPage(new RepostRequestNavObject()), new BoostCampaignPage(new BoostCampaignNavObject()),
                    new CampaignsPage(), new ConfigureCampaignPage(new ConfigureCampaignNavObject()), new ConfigureGenresPage(),
                    new EditCampaignPage(new EditCampaignNavObject()), new EmailConfirmationPage(),
                    new FreeBoostCampaignPage(new BoostCampaignNavObject()), new LoginPage(), new MeCampaignsPage(), new MembersPage(),
                    new ProfilePage(new ProfileNavObject()), new RateRepostPage(new RateRepostNavObject()), new ReferralInfoPage(),
                    new RejectRepostRequestPage(new RepostRequestNavObject()), new RepostForCampaignPage(new RepostForCampaignNavObject()),
                    new RepostRequestsPage(), new RequestRepostPage(new RequestRepostNavObject()), new RootPage(),
                    new SelectRootPage(new SelectNavObject { SelectionFor = SelectionForEnum.Campaigned }), new SettingsPage(),
                    new ShopCreditsPage(), new SoundcloudWebAuthPage(), new StopCampaignPage(new StopCampaignNavObject()),
                    new TutorialPage(), new UserSettingsPage(), new WebViewerPage()
                };

                foreach (var page in pages)
                {
                    _ = new NavigationPage(page);
                    foreach (var element in Tree(page))
                    {
                        if (element is IMvxPage mvxPage)
                        {
                            Assert.IsAssignableFrom<BaseViewModel>(mvxPage.DataContext);
                        }

                        foreach (var key in ((Dictionary<BindableProperty, string>)DynamicResources.GetValue(element)).Values)
                        {
                            Assert.True(HasResource(element, key), $"{page.GetType().Name}: no resource {key}");
                        }
                    }
                }

                pages.OfType<RootPage>().Single().Dispose();
            });
        }

        /// <summary>The element, its logical descendants, and a cell made from each list's item template.</summary>
        private static IEnumerable<Element> Tree(Element element)
        {
            yield return element;
            var children = ((IElementController)element).LogicalChildren.AsEnumerable();
            if (element is ListView listView && listView.ItemTemplate?.CreateContent() is ViewCell cell)
            {
                children = children.Append(cell.View);
            }

            foreach (var descendant in children.SelectMany(Tree))
            {
                yield return descendant;
            }
        }

        /// <summary>Implicit styles, looked up under the element's type names, may well be absent.</summary>
        private static bool HasResource(Element element, string key)
        {
            for (var type = element.GetType(); type != null; type = type.BaseType)
            {
                if (type.FullName == key)
                {
                    return true;
                }
            }

            for (var e = element; e != null; e = e.Parent)
            {
                if (e is VisualElement visual && visual.Resources.ContainsKey(key))
                {
                    return true;
                }
            }

            return Application.Current.Resources.ContainsKey(key);
        }
    }
}
