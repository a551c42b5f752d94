/*
 * Pages the member's campaigns and gives each item the commands its state allows; each command
 * sends a message with a navigation object for the page that handles it. Play toggles the shared
 * audio service. The Campaigns enumerator is replaced whenever the list changes, so the view steps
 * through the current items.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.RepostCampaigns;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>
    /// The member's own campaigns: a running one can be edited, boosted (free while it has free boosts)
    /// or stopped, a stopped one resumed; a new one is started from a track or playlist.
    /// </summary>
    public class MeCampaignsViewModel : BaseListViewModel<MeCampaignItemViewModel>
    {
        private readonly IRepostCampaignDataSource _campaigns;
        private readonly IAudioService _audioService;

        public MeCampaignsViewModel(IRepostCampaignDataSource campaigns, IAudioService audioService)
        {
            _campaigns = campaigns;
            _audioService = audioService;
            // A fresh enumerator is taken on every change, so stepping always runs over the
            // current items from the beginning.
            ListItems.CollectionChanged += (sender, e) => Campaigns = ListItems.GetEnumerator();
            Campaigns = ListItems.GetEnumerator();
            StartCommand = new MvxCommand(() =>
                MessagingCenter.Send(this, "ShowStartCampaign", new SelectNavObject { SelectionFor = SelectionForEnum.Campaigned }));
            PlayCommand = new MvxCommand<MeCampaignItemViewModel>(item =>
            {
                // A playing item pauses; one that cannot play is ignored.
                if (item.IsPlaying)
                {
                    _audioService.Pause();
                }
                else if (item.CanPlay)
                {
                    _audioService.Play(item.Track);
                }
            });
        }

        public IMvxCommand StartCommand { get; }

        /// <summary>Plays the item's track, or pauses it while it plays.</summary>
        public IMvxCommand PlayCommand { get; }

        /// <summary>Steps through <see cref="ListItems"/>, one further each time MoveNext is called; starts over when the list changes.</summary>
        public IEnumerator Campaigns { get; private set; }

        protected override async Task<(IEnumerable<MeCampaignItemViewModel> Items, int Total)> LoadPageAsync(int offset, int fetch)
        {
            var page = await _campaigns.GetMyCampaignsAsync(offset, fetch);
            return (page.Results.Select(c => new MeCampaignItemViewModel(_audioService, c, NextActions(c))).ToList(), page.Total);
        }

        private IDictionary<string, ICommand> NextActions(RepostCampaign campaign)
        {
            var actions = new Dictionary<string, ICommand>();
            // A missing state gives null, which matches no case, so the item gets no actions and
            // CanManage is false.
            switch (campaign.RepostCampaignState?.text)
            {
                case "Active":
                    actions["Edit"] = Show("ShowEditCampaign", new EditCampaignNavObject { RepostCampaign = campaign });
                    var boost = new BoostCampaignNavObject { RepostCampaign = campaign };
                    // With free boosts left the free-boost page replaces the paid one, e.g. two
                    // left gives "Free Boost (2 left)"; both use the same navigation object.
                    if (campaign.BoostsAvailable > 0)
                    {
                        actions[$"Free Boost ({campaign.BoostsAvailable} left)"] = Show("ShowFreeBoostCampaign", boost);
                    }
                    else
                    {
                        actions["Boost"] = Show("ShowBoostCampaign", boost);
                    }

                    actions["Stop"] = Show("ShowStopCampaign", new StopCampaignNavObject { RepostCampaign = campaign });
                    break;
                case "Stopped":
                    // Stopped campaigns offer only Resume; any other state text gives an empty
                    // set.
                    actions["Resume"] = Show("ShowResumeCampaign", new ResumeCampaignNavObject { RepostCampaign = campaign });
                    break;
            }

            return actions;
        }

        /// <summary>
        /// Each command captures its message and navigation object, so running it later sends the
        /// campaign as it was when the page was loaded.
        /// </summary>
        private ICommand Show<TNavObject>(string message, TNavObject navObject) => new MvxCommand(() => MessagingCenter.Send(this, message, navObject));
    }
}
