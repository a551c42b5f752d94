/*
 * Collects a campaign's budget, CommentPlus switch and genre option, then asks the campaign data
 * source to create a campaign for the track or playlist named in the navigation object. The bundle
 * supplies that target. Initialize loads the member's credits and whether the plan allows custom
 * campaigns. A successful start closes the page and broadcasts a user-data refresh.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.Statics;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.RepostCampaigns;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>
    /// Starts a campaign for the track or playlist in the navigation object, or runs again the
    /// member's stopped one for it: a budget reserved from the member's credits, CommentPlus and,
    /// where the plan allows custom campaigns, the reposters' genre.
    /// </summary>
    public class ConfigureCampaignViewModel : BaseViewModel
    {
        private readonly IRepostCampaignDataSource _campaigns;
        private readonly IAccountDataSource _account;
        /// <summary>
        /// Starts as an empty object so the target properties read null, not throw, before or
        /// without a bundle.
        /// </summary>
        private ConfigureCampaignNavObject _navObject = new ConfigureCampaignNavObject();
        private int _credits;
        private int _maxStandardCreditSpend;
        private bool _useCommentPlus;
        private bool _allowCustom;
        private string _selectedGenreOption = CampaignRules.AnyGenre;

        public ConfigureCampaignViewModel(IRepostCampaignDataSource campaigns, IAccountDataSource account)
        {
            _campaigns = campaigns;
            _account = account;
            StartCampaignCommand = new MvxAsyncCommand(StartAsync);
        }

        /// <summary>
        /// A track's name wins when both a track and a playlist are set.
        /// </summary>
        public string TargetName => _navObject.Track?.Name ?? _navObject.Playlist?.Name;

        public string TargetImageUrlFull => _navObject.Track?.ImageUrlFull ?? _navObject.Playlist?.ImageUrlFull;

        public string BudgetText => $"Budget in credits (you have {_credits})";

        public int MaxStandardCreditSpend
        {
            get => _maxStandardCreditSpend;
            set => SetProperty(ref _maxStandardCreditSpend, value);
        }

        public bool UseCommentPlus
        {
            get => _useCommentPlus;
            set => SetProperty(ref _useCommentPlus, value);
        }

        /// <summary>Whether the member's plan allows a genre rule.</summary>
        public bool AllowCustom
        {
            get => _allowCustom;
            private set => SetProperty(ref _allowCustom, value);
        }

        public IList<string> GenreOptions => CampaignRules.GenreOptions;

        public string SelectedGenreOption
        {
            get => _selectedGenreOption;
            set => SetProperty(ref _selectedGenreOption, value);
        }

        public IMvxAsyncCommand StartCampaignCommand { get; }

        public override Task Initialize() => RunApiAsync(async () =>
        {
            var me = await _account.GetCurrentUserAsync(true);
            _credits = me.StandardCredits;
            // A missing plan makes the comparison null, which is not true, so the genre rule stays
            // off.
            AllowCustom = me.SubscriptionPlan?.CustomCampaigns == true;
            // _credits is a plain field, so the text built from it must be announced by hand.
            RaisePropertyChanged(nameof(BudgetText));
        });

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            if (parameters.Data.TryGetValue(nameof(ConfigureCampaignNavObject), out var json))
            {
                // Read from the JSON stored under the nav object's type name; without that key the
                // empty default stays.
                _navObject = JsonConvert.DeserializeObject<ConfigureCampaignNavObject>(json);
            }
        }

        private async Task StartAsync()
        {
            // RunApiAsync yields whether the call succeeded; only then does the page close below.
            var started = await RunApiAsync(() => _campaigns.NewRepostCampaignAsync(new NewRepostCampaign
            {
                ExternalTrackId = _navObject.Track?.ExternalId,
                ExternalPlaylistId = _navObject.Playlist?.ExternalId,
                MaxStandardCreditSpend = MaxStandardCreditSpend,
                EnableIncentivisedCommentRules = UseCommentPlus,
                CommentIncentiveCredits = CampaignRules.CommentCredits,
                RequireGenreMatch = SelectedGenreOption == CampaignRules.TargetGenre,
                RequireUserGenreMatch = SelectedGenreOption == CampaignRules.MemberGenres
            }));
            if (started)
            {
                // Closing is sent first, then a RefreshUserData broadcast asks listeners to reload
                // the member's data.
                MessagingCenter.Send(this, "CloseConfigureCampaign");
                MessagingCenter.Send(new BroadcastMessage(), "RefreshUserData");
            }
        }
    }
}
