using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.RepostRequests;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>
    /// Accepts a repost request, with the follows, like and comment the member chooses, and the sponsored
    /// follow where one is offered; then the repost is rated. A request that can't be accepted closes the page after its message.
    /// </summary>
    public class AcceptRepostRequestViewModel : BaseRepostViewModel
    {
        private readonly IRepostRequestDataSource _repostRequestDataSource;
        private RepostRequest _repostRequest;

        public AcceptRepostRequestViewModel(IRepostRequestDataSource repostRequestDataSource, IRepostCampaignDataSource campaigns)
            : base(campaigns)
        {
            _repostRequestDataSource = repostRequestDataSource;
            AcceptCommand = new MvxAsyncCommand(async () =>
            {
                var accept = new AcceptRepostRequest
                {
                    FollowedSubmitter = FollowSubmitter,
                    FollowedArtist = FollowArtist,
                    TrackLike = TrackLike,
                    TrackComment = TrackComment
                };
                RepostRequest accepted = null;
                if (await RunApiAsync(async () =>
                {
                    accepted = await _repostRequestDataSource.AcceptRequest(RepostRequest.Id, accept);
                    await FollowSponsoredIfChosenAsync();
                }))
                {
                    // This page stays under the rating, whose close pops every modal.
                    MessagingCenter.Send(this, "ShowRateRepost", new RateRepostNavObject { RepostRequest = accepted });
                }
                else
                {
                    // The message tells why the request can't be accepted (answered, expired, gone).
                    MessagingCenter.Send(this, "CloseAcceptRequestRepost");
                }
            });
        }

        public RepostRequest RepostRequest
        {
            get => _repostRequest;
            private set => SetProperty(ref _repostRequest, value);
        }

        public string FollowText => $"Follow {RepostRequest?.Submitter?.Name}";

        public string HaveFollowedText => $"You already follow {RepostRequest?.Submitter?.Name}";

        /// <summary>The track or playlist is another artist's than the submitter's.</summary>
        public bool ShowFollowArtist => RepostRequest?.RepostForDifferentArtist == true;

        public string FollowArtistText => ShowFollowArtist ? $"Follow {RepostRequest.TargetExternalUserName}" : null;

        public string LikeText => RepostRequest?.IsPlaylist == true ? "Like the playlist" : "Like the track";

        public bool IsCommentPlusEligible => RepostRequest?.CreditAmount?.CommentCredits > 0;

        public string CommentPlusEarnText => IsCommentPlusEligible ? $"Earn {RepostRequest.CreditAmount.CommentCredits} more credits with a comment (on SoundCloud)" : null;

        public string AcceptText => $"Repost +{RepostRequest?.CreditAmount?.RepostTotal} credits";

        public bool IsPaymentFee => RepostRequest?.CreditAmount?.RepostFee > 0;

        public string PaymentFeeText => IsPaymentFee ? $"After a fee of {RepostRequest.CreditAmount.RepostFee} credits" : null;

        public IMvxAsyncCommand AcceptCommand { get; }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            if (parameters.Data.TryGetValue(nameof(RepostRequestNavObject), out var json))
            {
                RepostRequest = JsonConvert.DeserializeObject<RepostRequestNavObject>(json)?.RepostRequest;
            }
        }
    }
}
