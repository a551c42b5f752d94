/*
 * Lists the reposter's tracks page by page. The track the member picks goes either to campaign
 * setup or to the repost-request confirmation, chosen by the selection purpose in the navigation
 * object. Any other purpose sends nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;

namespace ValnoTro.Core.Standard.ViewModels
{
    public class SelectTrackViewModel : BaseSelectViewModel
    {
        public SelectTrackViewModel(IAccountDataSource account) : base(account)
        {
        }

        protected override async Task<(IEnumerable<SelectItemViewModel> Items, int Total)> LoadPageAsync(int offset, int fetch)
        {
            var page = await Account.GetTracksAsync(ReposterId, offset, fetch);
            // Rows hold only the track, with the playlist slot null, which is the reverse of the
            // playlist list.
            return (page.Results.Select(t => new SelectItemViewModel(t, null)).ToList(), page.Total);
        }

        protected override void Select(SelectItemViewModel item)
        {
            if (NavObject.SelectionFor == SelectionForEnum.Campaigned)
            {
                MessagingCenter.Send(this, "ShowConfigureCampaign", item.Track);
            }
            else if (NavObject.SelectionFor == SelectionForEnum.Requested)
            {
                MessagingCenter.Send(this, "ShowConfirmRequestRepost", new RequestRepostNavObject { User = NavObject.User, Track = item.Track });
            }
        }
    }
}
