/*
 * Lists the reposter's playlists page by page so the member can pick one, then sends the pick on
 * by message: to campaign setup, or to the repost-request confirmation, depending on what the
 * navigation object says the selection is for. Each page load also refreshes whether the member's
 * plan allows playlist reposts.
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
    public class SelectPlaylistViewModel : BaseSelectViewModel
    {
        private bool _canRepostPlaylist;

        public SelectPlaylistViewModel(IAccountDataSource account) : base(account)
        {
        }

        /// <summary>Whether the member's plan takes playlists.</summary>
        public bool CanRepostPlaylist
        {
            get => _canRepostPlaylist;
            private set => SetProperty(ref _canRepostPlaylist, value);
        }

        protected override async Task<(IEnumerable<SelectItemViewModel> Items, int Total)> LoadPageAsync(int offset, int fetch)
        {
            // Comparing with true makes a member with no plan, or a plan whose flag is not set,
            // read as false.
            CanRepostPlaylist = (await Account.GetCurrentUserAsync(false)).SubscriptionPlan?.CanRepostPlaylist == true;
            var page = await Account.GetPlaylistsAsync(ReposterId, offset, fetch);
            // Each row carries only the playlist, with the track slot null.
            return (page.Results.Select(p => new SelectItemViewModel(null, p)).ToList(), page.Total);
        }

        protected override void Select(SelectItemViewModel item)
        {
            // Any other SelectionFor value sends nothing.
            if (NavObject.SelectionFor == SelectionForEnum.Campaigned)
            {
                MessagingCenter.Send(this, "ShowConfigureCampaign", item.Playlist);
            }
            else if (NavObject.SelectionFor == SelectionForEnum.Requested)
            {
                MessagingCenter.Send(this, "ShowConfirmRequestRepost", new RequestRepostNavObject { User = NavObject.User, Playlist = item.Playlist });
            }
        }
    }
}
