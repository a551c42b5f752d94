/*
 * Accepts a campaign's repost with the follows, like and comment the member chose. In the same API
 * run it then follows a sponsored profile if one was chosen. The campaign comes from the
 * navigation bundle. When it is missing, the texts fall back to an empty CreditAmount and still
 * format instead of failing. After success, a track's repost opens the rating page and a
 * playlist's closes this page. The choice flags, Campaigns and FollowSponsoredIfChosenAsync are
 * inherited from BaseRepostViewModel.
 */
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.RepostCampaigns;
using ZendaVia.Web.Api.Models.RepostRequests;
using ZendaVia.Web.Api.Models.Shared;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>
    /// Reposts a campaign's track or playlist, with the follows, like and comment the member picks,
    /// and a sponsored profile to follow for credits where one is offered; then opens the rating of the track.
    /// </summary>
    public class RepostForCampaignViewModel : BaseRepostViewModel
    {
        public RepostForCampaignViewModel(IRepostCampaignDataSource campaigns)
            : base(campaigns)
        {
            RepostCommand = new MvxAsyncCommand(RepostAsync);
        }

        public RepostCampaign RepostCampaign { get; private set; }

        /// <summary>
        /// A new CreditAmount stands in when no campaign was passed, so none of the texts below
        /// dereferences null.
        /// </summary>
        private CreditAmount Credits => RepostCampaign?.CreditAmount ?? new CreditAmount();

        public string PaymentText => $"Earn {Credits.RepostCredits} credits for this repost";

        /// <summary>
        /// The fee line is shown only for a fee above zero.
        /// </summary>
        public bool IsPaymentFee => Credits.RepostFee > 0;

        public string PaymentFeeText => $"Less a {Credits.RepostFee} credit fee: you receive {Credits.RepostTotal} credits";

        public string AcceptText => $"Repost for {Credits.RepostTotal} Credits";

        public string FollowText => $"Follow {RepostCampaign?.Submitter?.Name}";

        public string HaveFollowedText => $"You follow {RepostCampaign?.Submitter?.Name}";

        /// <summary>
        /// The artist follow is offered only when the campaign's target belongs to someone other
        /// than the submitter, as the flag says; a missing campaign gives false.
        /// </summary>
        public bool ShowFollowArtist => RepostCampaign?.RepostForDifferentArtist == true;

        public string FollowArtistText => $"Follow {RepostCampaign?.TargetExternalUserName}";

        public string LikeText => $"Like {RepostCampaign?.TargetName}";

        /// <summary>
        /// Both the campaign's rule and a positive comment credit are needed; a missing campaign
        /// gives false.
        /// </summary>
        public bool IsCommentPlusEligible => RepostCampaign?.EnableIncentivisedCommentRules == true && Credits.CommentCredits > 0;

        public string CommentPlusEarnText => $"CommentPlus: earn {Credits.CommentCredits} more credits for a comment";

        public IMvxAsyncCommand RepostCommand { get; }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            if (parameters.Data.TryGetValue(nameof(RepostForCampaignNavObject), out var json))
            {
                RepostCampaign = JsonConvert.DeserializeObject<RepostForCampaignNavObject>(json)?.RepostCampaign;
            }
        }

        private async Task RepostAsync()
        {
            // Declared outside the lambda so the accept call's result is still available after
            // RunApiAsync returns.
            RepostRequest repost = null;
            var done = await RunApiAsync(async () =>
            {
                repost = await Campaigns.AcceptCampaignRepostAsync(RepostCampaign.Id, new AcceptCampaignRepost
                {
                    FollowedSubmitter = FollowSubmitter,
                    FollowedArtist = FollowArtist,
                    TrackLike = TrackLike,
                    TrackComment = TrackComment
                });
                // Runs only after the accept call has returned, inside the same RunApiAsync call
                // whose result becomes done.
                await FollowSponsoredIfChosenAsync();
            });
            // The rating (of tracks) opens over this page, and closes both when done; a playlist's repost
            // has no rating, so this page closes.
            if (done && repost.IsTrack)
            {
                // The rating page receives the repost request the accept call returned.
                MessagingCenter.Send(this, "ShowRateRepost", new RateRepostNavObject { RepostRequest = repost });
            }
            else if (done)
            {
                MessagingCenter.Send(this, "CloseRepostForCampaign");
            }
        }
    }
}
