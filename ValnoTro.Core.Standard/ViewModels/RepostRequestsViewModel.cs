/*
 * Pages through the member's pending repost requests and keeps the tab's badge, the submissions
 * flag and the response-rate text in step with the current user. ShowUser is fed from three
 * places: Initialize before the tab is shown, the first page of every load, and the
 * "Authenticated" message. A "RefreshUserData" broadcast reruns the base refresh. The items'
 * actions are not carried out here. Repost and reject send MessagingCenter messages holding the
 * request for another page, and play and pause go to the audio service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Humanizer;
using MvvmCross.Commands;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.Statics;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.RepostRequests;
using ZendaVia.Web.Api.Models.Users;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>
    /// The repost requests waiting for the member's answer, with the member's response rate and the
    /// count on the tab's badge. Reloaded when the page appears (an answer's page has closed) and when
    /// the app asks to refresh the member's data.
    /// </summary>
    public class RepostRequestsViewModel : BaseListViewModel<RepostRequestItemViewModel>
    {
        private readonly IRepostRequestDataSource _repostRequestDataSource;
        private readonly IAccountDataSource _accountDataSource;
        private readonly IAudioService _audioService;
        private string _badgeCount;
        /// <summary>
        /// Starts true, which is the state shown until ShowUser sets the member's own value.
        /// </summary>
        private bool _isAcceptingSubmissions = true;
        private string _responseRateText;
        private bool _noRequests;

        public RepostRequestsViewModel(IRepostRequestDataSource repostRequestDataSource, IAccountDataSource accountDataSource, IAudioService audioService)
        {
            _repostRequestDataSource = repostRequestDataSource;
            _accountDataSource = accountDataSource;
            _audioService = audioService;
            ShowUserSettingsCommand = new MvxCommand(() => MessagingCenter.Send(this, "OpenProfileSettings"));
            // Always starts the item's track; there is no resume of a paused track as on the
            // profile page.
            PlayCommand = new MvxCommand<RepostRequestItemViewModel>(item => _audioService.Play(item.Track));
            PauseCommand = new MvxCommand<RepostRequestItemViewModel>(item => _audioService.Pause());
            RepostCommand = new MvxCommand<RepostRequestItemViewModel>(item
                => MessagingCenter.Send(this, "ShowAcceptRepostRequest", new RepostRequestNavObject { RepostRequest = item.RepostRequest }));
            RejectCommand = new MvxCommand<RepostRequestItemViewModel>(item
                => MessagingCenter.Send(this, "ShowRejectRepostRequest", new RepostRequestNavObject { RepostRequest = item.RepostRequest }));
            // The async lambda becomes an async void handler, so its outcome is never returned to
            // the sender.
            MessagingCenter.Subscribe<BroadcastMessage>(this, "RefreshUserData", async _ => await RefreshAsync());
            // Any BaseViewModel that sends "Authenticated" with the current user updates the badge
            // and settings without another fetch.
            MessagingCenter.Subscribe<BaseViewModel, CurrentUserLegacy>(this, "Authenticated", (_, user) => ShowUser(user));
        }

        /// <summary>The tab badge's text: the number of requests waiting, or null for none.</summary>
        public string BadgeCount
        {
            get => _badgeCount;
            private set => SetProperty(ref _badgeCount, value);
        }

        public bool IsAcceptingSubmissions
        {
            get => _isAcceptingSubmissions;
            private set => SetProperty(ref _isAcceptingSubmissions, value);
        }

        public string ResponseRateText
        {
            get => _responseRateText;
            private set => SetProperty(ref _responseRateText, value);
        }

        public bool NoRequests
        {
            get => _noRequests;
            private set => SetProperty(ref _noRequests, value);
        }

        public IMvxCommand ShowUserSettingsCommand { get; }

        public IMvxCommand PlayCommand { get; }

        public IMvxCommand PauseCommand { get; }

        public IMvxCommand RepostCommand { get; }

        public IMvxCommand RejectCommand { get; }

        /// <summary>The member's badge count and settings, for the tab before it is first shown.</summary>
        public override Task Initialize()
            => SettingsStorage.Token == null ? Task.CompletedTask : RunApiAsync(async () => ShowUser(await _accountDataSource.GetCurrentUserAsync(true)));

        /// <summary>The first page comes with the member's count and settings, which an answer changes.</summary>
        protected override async Task<(IEnumerable<RepostRequestItemViewModel> Items, int Total)> LoadPageAsync(int offset, int fetch)
        {
            // Only the first page, at offset 0, fetches the member again, so a refresh updates the
            // badge but loading more pages does not.
            if (offset == 0)
            {
                ShowUser(await _accountDataSource.GetCurrentUserAsync(true));
            }

            var page = await _repostRequestDataSource.GetPendingRequests(offset, fetch);
            // Set from every page's Total, not only the first one's, so any page that reports zero
            // shows the empty state.
            NoRequests = page.Total == 0;
            return (page.Results.Select(request => new RepostRequestItemViewModel(_audioService, request)), page.Total);
        }

        private void ShowUser(CurrentUserLegacy user)
        {
            // A count above zero becomes its text, so 3 gives "3". Zero or less gives null,
            // meaning no badge.
            BadgeCount = user.PendingRequestsCount > 0 ? user.PendingRequestsCount.ToString() : null;
            IsAcceptingSubmissions = user.AcceptingSubmissions;
            // The same int pattern as the members list: 92 gives "Your response rate is 92%", and
            // null gives the fallback.
            ResponseRateText = user.StandardResponseRate is int rate ? $"Your response rate is {rate}%" : "You have no response rate yet";
        }
    }

    public class RepostRequestItemViewModel : PlayableItemViewModel
    {
        public RepostRequestItemViewModel(IAudioService audioService, RepostRequest repostRequest)
            : base(audioService, repostRequest.Track)
        {
            RepostRequest = repostRequest;
        }

        public RepostRequest RepostRequest { get; }

        /// <summary>
        /// Whitespace alone counts as no message.
        /// </summary>
        public bool HasSubmitterMessage => !string.IsNullOrWhiteSpace(RepostRequest.SubmitterMessage);

        /// <summary>
        /// The message is trimmed and wrapped in double quotes, so "  Great track " becomes the
        /// text Great track inside quotes. It is null when there is no message.
        /// </summary>
        public string FormattedSubmitterMessage => HasSubmitterMessage ? $"\"{RepostRequest.SubmitterMessage.Trim()}\"" : null;

        /// <summary>
        /// A null CreditAmount makes the lifted comparison false.
        /// </summary>
        public bool IsCommentPlusEligible => RepostRequest.CreditAmount?.CommentCredits > 0;

        /// <summary>
        /// Both sides are in UTC. Humanize turns a span of about two hours into "2 hours", which is
        /// followed by "left". Any request that is not running reads "Expired", whatever its state.
        /// </summary>
        public string TimeLeftText => IsRunning ? $"{(RepostRequest.ExpiryTime.ToUniversalTime() - DateTime.UtcNow).Humanize()} left" : "Expired";

        /// <summary>
        /// A null CreditAmount interpolates as empty, giving "Repost +".
        /// </summary>
        public string RepostText => $"Repost +{RepostRequest.CreditAmount?.RepostTotal}";

        /// <summary>Still waiting for an answer, and not expired.</summary>
        public bool IsRunning => RepostRequest.RepostRequestState?.text == "Pending" && RepostRequest.ExpiryTime.ToUniversalTime() > DateTime.UtcNow;
    }
}
