using System.Collections.Generic;
using System.Windows.Input;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.ViewModels.Base;
using ZendaVia.Web.Api.Models.RepostCampaigns;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>One of the member's own campaigns, with what can be done with it next.</summary>
    public class MeCampaignItemViewModel : PlayableItemViewModel
    {
        public MeCampaignItemViewModel(IAudioService audioService, RepostCampaign repostCampaign, IDictionary<string, ICommand> actions)
            : base(audioService, repostCampaign.Track)
        {
            RepostCampaign = repostCampaign;
            Actions = actions;
        }

        public RepostCampaign RepostCampaign { get; }

        /// <summary>What can be done with the campaign next, by the name the member picks it by, in the order offered.</summary>
        public IDictionary<string, ICommand> Actions { get; }

        public bool CanManage => Actions.Count > 0;
    }
}
