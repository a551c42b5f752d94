namespace ValnoTro.Core.Standard.ViewModels.Base
{
    /// <summary>A repost about to be made: the follows, like and comment the member picks to go with it.</summary>
    public abstract class BaseRepostViewModel : BaseViewModel
    {
        private bool _followSubmitter;
        private bool _followArtist;
        private bool _followSponsored;
        private bool _trackLike;
        private string _trackComment;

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
    }
}
