/*
 * Builds a tabbed selection page whose title depends on why the selection is made, and gives each
 * track or playlist tab a view model loaded through MvvmCross from the same serialized navigation
 * object. The parameterless constructor runs first, so the child tabs exist before the loop walks
 * them.
 */
using MvvmCross;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Forms.Pages;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ValnoTro.Core.Forms.Pages
{
    public partial class SelectRootPage : BaseTabPage<SelectRootViewModel>
    {
        public SelectRootPage()
        {
            InitializeComponent();
        }

        public SelectRootPage (SelectNavObject navObject) : this ()
        {
            // The navigation object is passed as JSON under the key "SelectNavObject", so each
            // tab's view model gets it through its request bundle.
            var bundle = new Dictionary<string, string>
            {
                { nameof(SelectNavObject), JsonConvert.SerializeObject(navObject) }
            };
            // Any other SelectionFor value leaves the title unset.
            switch (navObject.SelectionFor)
            {
                case Standard.Models.NavigationObjects.SelectionForEnum.Requested:
                    Title = $"Request from {navObject.User.Name}";
                    break;
                case Standard.Models.NavigationObjects.SelectionForEnum.Campaigned:
                    Title = "Start Campaign";
                    break;
            }

            // Tabs that are neither track nor playlist content pages get no view model here.
            foreach (var page in Children)
            {
                if (page is BaseContentPage<SelectTrackViewModel>)
                {
                    (page as BaseContentPage<SelectTrackViewModel>).ViewModel = (SelectTrackViewModel)Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(new MvxViewModelRequest(typeof(SelectTrackViewModel), new MvxBundle(bundle), null), null);
                }
                else if (page is BaseContentPage<SelectPlaylistViewModel>)
                {
                    (page as BaseContentPage<SelectPlaylistViewModel>).ViewModel = (SelectPlaylistViewModel)Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(new MvxViewModelRequest(typeof(SelectPlaylistViewModel), new MvxBundle(bundle), null), null);
                }
            }
        }
    }
}
