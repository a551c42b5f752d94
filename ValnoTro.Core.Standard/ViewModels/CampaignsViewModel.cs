/*
 * Pages running campaigns from the campaign data source into list items, filtered by the genre
 * text, the recommended switch and the full-rate switch; changing either switch reloads the list.
 * Hidden items are counted so that later pages are fetched past them on the server. Playback goes
 * to the shared audio service, and profile and repost requests go out as messages carrying
 * navigation objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Commands;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.RepostCampaigns.Params;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>
    /// Browse: the running campaigns to repost, all or recommended (in the member's genres), any pay or
    /// only those paying the member's own rate, by genre; each can be played, hidden, reposted, or its
    /// submitter's profile opened.
    /// </summary>
    public class CampaignsViewModel : BaseListViewModel<CampaignItemViewModel>
    {
        private readonly IRepostCampaignDataSource _campaigns;
        private readonly IAccountDataSource _account;
        private readonly IAudioService _audioService;
        private bool _showRecommended;
        private bool _showEarningRange;
        private string _searchText;
        /// <summary>
        /// How many items were hidden since the list was last loaded from offset 0; LoadPageAsync
        /// adds it to each later page's server offset.
        /// </summary>
        private int _hidden;

        public CampaignsViewModel(IRepostCampaignDataSource campaigns, IAccountDataSource account, IAudioService audioService)
        {
            _campaigns = campaigns;
            _account = account;
            _audioService = audioService;
            SearchCommand = new MvxAsyncCommand(RefreshAsync);
            PlayCommand = new MvxCommand<CampaignItemViewModel>(Play);
            PauseCommand = new MvxCommand<CampaignItemViewModel>(_ => _audioService.Pause());
            // Counts the item only if it was actually in the list, so hiding the same item twice
            // adds one.
            HideCommand = new MvxCommand<CampaignItemViewModel>(item => _hidden += ListItems.Remove(item) ? 1 : 0);
            OpenProfileCommand = new MvxCommand<CampaignItemViewModel>(item =>
                MessagingCenter.Send(this, "ShowProfile", new ProfileNavObject { User = item.RepostCampaign.Submitter }));
            RepostCommand = new MvxCommand<CampaignItemViewModel>(item =>
                MessagingCenter.Send(this, "ShowRepostForCampaign", new RepostForCampaignNavObject { RepostCampaign = item.RepostCampaign }));
        }

        public bool ShowRecommended
        {
            get => _showRecommended;
            set => SetFilter(ref _showRecommended, value, nameof(ShowFilterText));
        }

        public string ShowFilterText => ShowRecommended ? "Recommended" : "All Genres";

        public bool ShowEarningRange
        {
            get => _showEarningRange;
            set => SetFilter(ref _showEarningRange, value, nameof(ShowEarningText));
        }

        public string ShowEarningText => ShowEarningRange ? "Full Rate" : "Any Rate";

        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        public IMvxAsyncCommand SearchCommand { get; }

        public IMvxCommand PlayCommand { get; }

        public IMvxCommand PauseCommand { get; }

        public IMvxCommand HideCommand { get; }

        public IMvxCommand OpenProfileCommand { get; }

        public IMvxCommand RepostCommand { get; }

        /// <summary>Hidden campaigns stay hidden until the list is loaded again; the pages after them start past them.</summary>
        protected override async Task<(IEnumerable<CampaignItemViewModel> Items, int Total)> LoadPageAsync(int offset, int fetch)
        {
            // A load from offset 0 starts a fresh list, so the count is reset there; for example,
            // after two hides a page requested at offset 20 is fetched from 22.
            _hidden = offset == 0 ? 0 : _hidden;
            var me = await _account.GetCurrentUserAsync(false);
            var search = new RepostCampaignSearchParams
            {
                Offset = offset + _hidden,
                Fetch = fetch,
                Filter = RepostCampaignFilterEnum.Active,
                Genre = SearchText,
                OnlyMaxCredits = ShowEarningRange
            };
            var page = await _campaigns.SearchCampaignsAsync(search, ShowRecommended);
            // Each item is given the member's id so it can work out whether the campaign is the
            // member's own.
            return (page.Results.Select(c => new CampaignItemViewModel(_audioService, c, me.Id)).ToList(), page.Total);
        }

        /// <summary>A paused track goes on from where it was; any other starts from the beginning.</summary>
        private void Play(CampaignItemViewModel item)
        {
            // Only the same track, while it is paused, resumes; the same track while playing, or
            // any other track, is passed to Play afresh.
            if (_audioService.Track?.Id == item.Track.Id && _audioService.State == PlayStateEnum.Paused)
            {
                _audioService.Play();
            }
            else
            {
                _audioService.Play(item.Track);
            }
        }

        /// <summary>A filter switched shows its new text and lists the campaigns again.</summary>
        private void SetFilter(ref bool storage, bool value, string textName, [CallerMemberName] string propertyName = null)
        {
            // SetProperty reports a change only for a new value, so setting a filter to its
            // current value neither raises the text change nor reloads; propertyName comes from
            // the calling property, e.g. ShowRecommended.
            if (SetProperty(ref storage, value, propertyName))
            {
                RaisePropertyChanged(textName);
                // Reloads through the base list's refresh command so the new filter is applied.
                RefreshCommand.Execute(null);
            }
        }
    }
}
