using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models.NavigationObjects;

namespace ValnoTro.Core.Standard.ViewModels.Base
{
    /// <summary>
    /// The member's tracks or playlists, to pick one for a campaign or for a repost request to the
    /// member in the navigation object. The page first makes the view model without a navigation
    /// object, which lists nothing, then makes it again with one.
    /// </summary>
    public abstract class BaseSelectViewModel : BaseListViewModel<SelectItemViewModel>
    {
        protected BaseSelectViewModel(IAccountDataSource account)
        {
            Account = account;
            SelectCommand = new MvxCommand<SelectItemViewModel>(Select);
        }

        public IMvxCommand SelectCommand { get; }

        protected IAccountDataSource Account { get; }

        protected SelectNavObject NavObject { get; private set; }

        /// <summary>The member to be asked for a repost, whose past answers decide what can be picked; none for a campaign.</summary>
        protected int? ReposterId => NavObject.SelectionFor == SelectionForEnum.Requested ? NavObject.User?.Id : null;

        public override void ViewAppearing()
        {
            if (NavObject != null)
            {
                base.ViewAppearing();
            }
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            if (parameters.Data.TryGetValue(nameof(SelectNavObject), out var json))
            {
                NavObject = JsonConvert.DeserializeObject<SelectNavObject>(json);
            }
        }

        protected abstract void Select(SelectItemViewModel item);
    }
}
