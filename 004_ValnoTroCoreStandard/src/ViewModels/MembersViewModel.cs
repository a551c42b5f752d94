using MvvmCross.Commands;
using ValnoTro.Core.Standard.ViewModels.Base;

namespace ValnoTro.Core.Standard.ViewModels
{
    public class MembersViewModel : BaseViewModel
    {
        public MembersViewModel()
        {
            SearchCommand = new MvxCommand(() => { });
        }

        public IMvxCommand SearchCommand { get; }
    }
}
