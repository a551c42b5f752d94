/*
 * Builds and sends a repost request to one member for a track or playlist picked earlier, with the
 * options set on the page: follow the reposter, a CommentPlus bonus, and a message. The navigation
 * object carries the member and the track or playlist. It starts as an empty instance, so the
 * display properties read null-safely before InitFromBundle runs. RequestText follows the
 * CommentPlus switch, and the page is told to close after a successful request.
 */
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
    /// <summary>Confirms a repost request for the picked track or playlist to the member, with the credits offered.</summary>
    public class RequestRepostViewModel : BaseViewModel
    {
        /// <summary>What the "CommentPlus" switch adds to the offer, as the page's text says.</summary>
        private const int CommentPlusCredits = 2;

        private readonly IRepostRequestDataSource _repostRequestDataSource;
        /// <summary>
        /// Starts as an empty object so the text properties work before a bundle arrives, or
        /// without one.
        /// </summary>
        private RequestRepostNavObject _navObject = new RequestRepostNavObject();
        private bool _followReposter;
        private bool _useCommentPlus;
        private string _submitterMessage;

        public RequestRepostViewModel(IRepostRequestDataSource repostRequestDataSource)
        {
            _repostRequestDataSource = repostRequestDataSource;
            RequestCommand = new MvxAsyncCommand(async () =>
            {
                // Both ids are sent, and whichever of track or playlist was not picked goes as
                // null.
                var request = new NewRepostRequest
                {
                    ExternalTrackId = _navObject.Track?.ExternalId,
                    ExternalPlaylistId = _navObject.Playlist?.ExternalId,
                    CommentIncentiveCredits = UseCommentPlus ? CommentPlusCredits : null,
                    FollowReposter = FollowReposter,
                    SubmitterMessage = SubmitterMessage
                };
                // User.Id is read directly, so the bundle must carry a member. The close message
                // is sent only on success.
                if (await RunApiAsync(() => _repostRequestDataSource.RequestRepost(_navObject.User.Id, request)))
                {
                    MessagingCenter.Send(this, "CloseConfirmRequestRepost");
                }
            });
        }

        public string TargetImageUrlFull => _navObject.Track?.ImageUrlFull ?? _navObject.Playlist?.ImageUrlFull;

        public string TargetName => _navObject.Track?.Name ?? _navObject.Playlist?.Name;

        public string TargetGenre => _navObject.Track?.Genre ?? _navObject.Playlist?.Genre;

        /// <summary>Whether the member already follows the reposter: the API tells no follow state, so the switch is always offered.</summary>
        public bool HasFollowed => false;

        public bool FollowReposter
        {
            get => _followReposter;
            set => SetProperty(ref _followReposter, value);
        }

        public string FollowText => $"Follow {_navObject.User?.Name}";

        public string HaveFollowedText => $"You already follow {_navObject.User?.Name}";

        public bool UseCommentPlus
        {
            get => _useCommentPlus;
            set
            {
                // RequestText depends on this flag, so its change is raised only when the value
                // really changed.
                if (SetProperty(ref _useCommentPlus, value))
                {
                    RaisePropertyChanged(nameof(RequestText));
                }
            }
        }

        public string SubmitterMessage
        {
            get => _submitterMessage;
            set => SetProperty(ref _submitterMessage, value);
        }

        /// <summary>
        /// With a cost of 5 and CommentPlus on, it shows "Request for 7 credits". A missing member
        /// counts as 0.
        /// </summary>
        public string RequestText => $"Request for {(_navObject.User?.StandardCreditCost ?? 0) + (UseCommentPlus ? CommentPlusCredits : 0)} credits";

        public IMvxAsyncCommand RequestCommand { get; }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            if (parameters.Data.TryGetValue(nameof(RequestRepostNavObject), out var json))
            {
                // The ?? keeps the empty default when the JSON deserializes to null.
                _navObject = JsonConvert.DeserializeObject<RequestRepostNavObject>(json) ?? _navObject;
            }
        }
    }
}
