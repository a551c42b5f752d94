/*
 * Shows one member and a paged list of the reposts they made, with play, pause and remove actions
 * on each. InitFromBundle may set _userId from the navigation object. When it stays null, LoadUser
 * falls back to the signed-in member's id, so the same class serves the own-profile tab. LoadUser
 * must run before the list is useful: LoadPageAsync returns nothing until User is set, and it
 * reads _currentUser, which LoadUser fills first. A "RefreshUserData" broadcast reruns LoadUser
 * with no callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.Services;
using ValnoTro.Core.Standard.Statics;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.Users;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>
    /// A member's profile and the reposts they have made: the signed-in member's own on the tab, or
    /// the member of the <see cref="ProfileNavObject"/> the page was opened with.
    /// </summary>
    public class ProfileViewModel : BaseListViewModel<RepostItemViewModel>
    {
        private readonly IUserDataSource _userDataSource;
        private readonly IAccountDataSource _accountDataSource;
        private readonly IAudioService _audioService;
        /// <summary>
        /// Null stands for the signed-in member's own profile.
        /// </summary>
        private int? _userId;
        /// <summary>
        /// Set by LoadUser; IsOwnProfile and the free-plan check in LoadPageAsync both read it.
        /// </summary>
        private CurrentUserLegacy _currentUser;
        private User _user;

        public ProfileViewModel(IUserDataSource userDataSource, IAccountDataSource accountDataSource, IAudioService audioService)
        {
            _userDataSource = userDataSource;
            _accountDataSource = accountDataSource;
            _audioService = audioService;
            PlayCommand = new MvxCommand<RepostItemViewModel>(Play);
            PauseCommand = new MvxCommand<RepostItemViewModel>(_ => _audioService.Pause());
            RemoveCommand = new MvxAsyncCommand<RepostItemViewModel>(RemoveAsync);
            MessagingCenter.Subscribe<BroadcastMessage>(this, "RefreshUserData", _ => LoadUser(null, null));
        }

        public User User
        {
            get => _user;
            private set
            {
                // ShowGenres, IsOwnProfile and CreditEarningText all derive from User, so their
                // change events are raised by hand after each set.
                SetProperty(ref _user, value);
                RaisePropertyChanged(nameof(ShowGenres));
                RaisePropertyChanged(nameof(IsOwnProfile));
                RaisePropertyChanged(nameof(CreditEarningText));
            }
        }

        public bool ShowGenres => User?.Genres?.Length > 0;

        /// <summary>
        /// False while either member is unloaded; true only when the shown member's id matches the
        /// signed-in member's id.
        /// </summary>
        public bool IsOwnProfile => User != null && User.Id == _currentUser?.Id;

        public string CreditEarningText => $"You earn {User?.StandardCreditCost} credits for each repost you make";

        public IMvxCommand PlayCommand { get; }

        public IMvxCommand PauseCommand { get; }

        public IMvxAsyncCommand RemoveCommand { get; }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            if (parameters.Data.TryGetValue(nameof(ProfileNavObject), out var json))
            {
                // A navigation object with no User leaves _userId null, and LoadUser then treats
                // the page as the own profile.
                _userId = JsonConvert.DeserializeObject<ProfileNavObject>(json).User?.Id;
            }
        }

        /// <summary>The page calls <see cref="LoadUser"/> each time it appears, which loads the member, then the list.</summary>
        public override void ViewAppearing()
        {
        }

        /// <summary>
        /// Loads the member, then the first page of their reposts, and calls onLoaded with the member
        /// (null when the API failed, which the Message tells, or when no session is stored). onError
        /// gets any other fault.
        /// </summary>
        public async void LoadUser(Action<User> onLoaded, Action<Exception> onError)
        {
            // No stored token means no session, so nothing is fetched and the callback gets null.
            if (SettingsStorage.Token == null)
            {
                onLoaded?.Invoke(null);
                return;
            }

            try
            {
                var loaded = await RunApiAsync(async () =>
                {
                    // The current user is fetched first because its id is the fallback when
                    // _userId is null, and LoadPageAsync needs its plan.
                    _currentUser = await _accountDataSource.GetCurrentUserAsync(false);
                    User = await _userDataSource.GetUserAsync(_userId ?? _currentUser.Id);
                });
                if (loaded)
                {
                    // The reposts are paged only after the member loads successfully.
                    await RefreshAsync();
                }

                onLoaded?.Invoke(loaded ? User : null);
            }
            catch (Exception e) when (onError != null)
            {
                // With no onError the filter is false, so the exception is not caught here and
                // leaves this async void method.
                onError(e);
            }
        }

        protected override async Task<(IEnumerable<RepostItemViewModel> Items, int Total)> LoadPageAsync(int offset, int fetch)
        {
            if (User == null)
            {
                return (Enumerable.Empty<RepostItemViewModel>(), 0);
            }

            var page = await _userDataSource.GetRepostsAsync(User.Id, offset, fetch);
            // A member with no ProPlan counts as free, and that turns removal off in every item.
            var isFree = _currentUser.ProPlan == null;
            // ToList builds the items once, so each one keeps the IsOwnProfile value it had at
            // this moment.
            return (page.Results.Select(r => new RepostItemViewModel(_audioService, r, IsOwnProfile, isFree)).ToList(), page.Total);
        }

        private void Play(RepostItemViewModel item)
        {
            // Same track and paused resumes playback. Any other case, such as a different track or
            // the same track while not paused, hands the item's track to Play.
            if (_audioService.Track?.Id == item.Track.Id && _audioService.State == PlayStateEnum.Paused)
            {
                _audioService.Play();
            }
            else
            {
                _audioService.Play(item.Track);
            }
        }

        private async Task RemoveAsync(RepostItemViewModel item)
        {
            // CanRemove is checked before any API call is made, and the item leaves the list only
            // when RunApiAsync reports success.
            if (item.CanRemove && await RunApiAsync(() => _userDataSource.RemoveRepostAsync(User.Id, item.RepostRequest.Id)))
            {
                ListItems.Remove(item);
            }
        }
    }
}
