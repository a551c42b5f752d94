using System.Threading.Tasks;
using MvvmCross.Commands;
using ValnoTro.Core.Standard.ViewModels.Base;

namespace ValnoTro.Core.Standard.ViewModels
{
    public class RootViewModel : BaseViewModel
    {
        public RootViewModel()
        {
            ShowInitialViewModelsCommand = new MvxAsyncCommand(() => Task.CompletedTask);
        }

        public IMvxAsyncCommand ShowInitialViewModelsCommand { get; }
    }
}
