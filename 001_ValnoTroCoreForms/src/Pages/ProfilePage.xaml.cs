using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MvvmCross.Forms.Presenters.Attributes;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.ViewModels;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace ValnoTro.Core.Forms.Pages
{
    [MvxTabbedPagePresentation(TabbedPosition.Tab)]
    public partial class ProfilePage : BaseContentPage<ProfileViewModel>
    {
        public ProfilePage() : base()
        {
             InitializeComponent();
        }
    }
}
