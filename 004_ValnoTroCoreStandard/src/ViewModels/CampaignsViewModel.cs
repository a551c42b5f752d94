using MvvmCross.Commands;
using ValnoTro.Core.Standard.ViewModels.Base;

namespace ValnoTro.Core.Standard.ViewModels
{
    public class CampaignsViewModel : BaseViewModel
    {
        public CampaignsViewModel()
        {
            SearchCommand = new MvxCommand(() => { });
        }

        public IMvxCommand SearchCommand { get; }
    }
}
