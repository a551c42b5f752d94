/*
 * Declares no members beyond those the base view model gives.
 */
using ValnoTro.Core.Standard.ViewModels.Base;

namespace ValnoTro.Core.Standard.ViewModels
{
    public class TutorialViewModel : BaseViewModel
    {
    }
}
