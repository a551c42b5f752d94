using System.Runtime.CompilerServices;
using ImageCircle.Forms.Plugin.Abstractions;
using MvvmCross.Forms.Presenters.Attributes;
using ValnoTro.Core.Forms.Pages.Base;
using ValnoTro.Core.Standard.ViewModels;
using Xamarin.Forms;

namespace ValnoTro.Core.Forms.Pages
{
    [MvxContentPagePresentation(WrapInNavigationPage = false)] 
    public partial class EditCampaignPage : BaseContentPage<EditCampaignViewModel>
    {
        public EditCampaignPage()
        {
            InitializeComponent();
            Title = "Edit Campaign";
        }
    }
}
