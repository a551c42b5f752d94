using System.Threading.Tasks;
using ValnoTro.Core.Standard.DataSources;
using ZendaVia.Web.Api.Models.SponsoredFollowCampaigns;

namespace ValnoTro.Core.Standard.ViewModels.Base
{
    /// <summary>
    /// A repost about to be made: the follows, like and comment the member picks to go with it, and a
    /// sponsored profile to follow for credits where one is offered.
    /// </summary>
    public abstract class BaseRepostViewModel : BaseViewModel
    {
        private SponsoredFollowCampaign _sponsoredFollow;
        private bool _followSubmitter;
        private bool _followArtist;
        private bool _followSponsored;
        private bool _trackLike;
        private string _trackComment;

        protected BaseRepostViewModel(IRepostCampaignDataSource campaigns)
        {
            Campaigns = campaigns;
        }

        /// <summary>Whether the member already follows the submitter: the API tells no follow state, so the switch is always offered.</summary>
        public bool HasFollowed => false;

        public bool FollowSubmitter
        {
            get => _followSubmitter;
            set => SetProperty(ref _followSubmitter, value);
        }

        public bool FollowArtist
        {
            get => _followArtist;
            set => SetProperty(ref _followArtist, value);
        }

        public bool FollowSponsored
        {
            get => _followSponsored;
            set => SetProperty(ref _followSponsored, value);
        }

        public bool ShowSponsoredFollow => _sponsoredFollow != null;

        public string SponsoredFollowCredits => $"+{_sponsoredFollow?.FollowerBidCredits} Credits";

        public string SponsoredFollowText => $"Follow {_sponsoredFollow?.ExternalProfileName}";

        public bool TrackLike
        {
            get => _trackLike;
            set => SetProperty(ref _trackLike, value);
        }

        public string TrackComment
        {
            get => _trackComment;
            set => SetProperty(ref _trackComment, value);
        }

        protected IRepostCampaignDataSource Campaigns { get; }

        /// <summary>Looks for a sponsored profile to offer beside the repost.</summary>
        public override Task Initialize() => RunApiAsync(async () =>
        {
            _sponsoredFollow = await Campaigns.GetSponsoredFollowAsync();
            RaisePropertyChanged(nameof(ShowSponsoredFollow));
            RaisePropertyChanged(nameof(SponsoredFollowCredits));
            RaisePropertyChanged(nameof(SponsoredFollowText));
        });

        /// <summary>Follows the sponsored profile offered, when the member switched it on.</summary>
        protected async Task FollowSponsoredIfChosenAsync()
        {
            if (FollowSponsored && _sponsoredFollow != null)
            {
                await Campaigns.FollowSponsoredAsync(_sponsoredFollow.Id);
            }
        }
    }
}
