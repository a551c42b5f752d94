/*
 * Wraps one browse-list campaign for the member whose id it is given, and works out from the
 * campaign and that id whether the member owns it, may repost it and earns comment credits on it.
 */
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.ViewModels.Base;
using ZendaVia.Web.Api.Models.RepostCampaigns;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>A campaign in the browse list, as the signed-in member may act on it.</summary>
    public class CampaignItemViewModel : PlayableItemViewModel
    {
        private readonly int _memberId;

        public CampaignItemViewModel(IAudioService audioService, RepostCampaign repostCampaign, int memberId)
            : base(audioService, repostCampaign.Track)
        {
            RepostCampaign = repostCampaign;
            _memberId = memberId;
        }

        public RepostCampaign RepostCampaign { get; }

        /// <summary>
        /// A missing credit amount lifts the comparison to null, which reads as false, so such a
        /// campaign is never CommentPlus eligible.
        /// </summary>
        public bool IsCommentPlusEligible => RepostCampaign.EnableIncentivisedCommentRules && RepostCampaign.CreditAmount?.CommentCredits > 0;

        public bool IsOwnCampaign => RepostCampaign.Submitter?.Id == _memberId;

        public bool CanRepost => !IsOwnCampaign && RepostCampaign.IsEligible;

        public bool CantRepost => !IsOwnCampaign && !RepostCampaign.IsEligible;

        public string RepostText => $"Repost +{RepostCampaign.CreditAmount?.RepostTotal} Credits";
    }
}
