using MvvmCross.Commands;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>How referrals earn credits.</summary>
    public class ReferralInfoViewModel : BaseViewModel
    {
        public ReferralInfoViewModel()
        {
            CloseCommand = new MvxCommand(() => MessagingCenter.Send(this, "CloseReferralInfo"));
        }

        /// <summary>Whether a referred member gets a sign-up bonus: the API grants none.</summary>
        public bool CanShowReferralBonus => false;

        public IMvxCommand CloseCommand { get; }
    }
}
