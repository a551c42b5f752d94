using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Forms.Statics;
using ValnoTro.Core.Standard.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValnoTro.Core.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcceptRepostRequestPage : BaseContentPage<AcceptRepostRequestViewModel>
    {
    }
}
