/*
 * Edits an existing campaign's CommentPlus switch, genre option and three optional reposter
 * limits. The campaign comes through the base class from the bundle under EditCampaignNavObject,
 * and InitFromBundle copies its current settings into the fields. Initialize only loads whether
 * the plan allows custom rules. The edit command builds an update from the switches and values and
 * hands it to ChangeAsync, with the close message as the follow-up.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.RepostCampaigns;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>
    /// Changes a campaign's CommentPlus and, where the member's plan allows custom campaigns, its
    /// rules for reposters: genre, most followers, most reposts a day and most reposts a day on average.
    /// </summary>
    public class EditCampaignViewModel : BaseCampaignViewModel
    {
        private readonly IAccountDataSource _account;
        private bool _useCommentPlus;
        private bool _allowCustom;
        private string _selectedGenreOption = CampaignRules.AnyGenre;
        private bool _useMaxFollowers;
        /// <summary>
        /// Defaults shown when a campaign has no such limit; they are sent only once the matching
        /// switch is turned on.
        /// </summary>
        private double _maxFollowers = 10000;
        private bool _useMaxDayReposts;
        private double _maxDayReposts = 10;
        private bool _useMaxDayAvgReposts;
        private double _maxDayAvgReposts = 5;

        public EditCampaignViewModel(IRepostCampaignDataSource campaigns, IAccountDataSource account) : base("EditCampaignNavObject", campaigns)
        {
            _account = account;
            // Each limit is sent only while its switch is on, otherwise null; the hour limit is
            // not edited here and goes back as the campaign already has it.
            EditCampaignCommand = new MvxAsyncCommand(() => ChangeAsync(
                () => Campaigns.UpdateRepostCampaignAsync(RepostCampaign.Id, new UpdateRepostCampaign
                {
                    EnableIncentivisedCommentRules = UseCommentPlus,
                    CommentIncentiveCredits = CampaignRules.CommentCredits,
                    MaxReposterFollowers = Rule(UseMaxFollowers, MaxFollowers),
                    DayRepostLimit = Rule(UseMaxDayReposts, MaxDayReposts),
                    DayRepostAvgLimit = Rule(UseMaxDayAvgReposts, MaxDayAvgReposts),
                    HourRepostLimit = RepostCampaign.HourRepostLimit,
                    RequireGenreMatch = SelectedGenreOption == CampaignRules.TargetGenre,
                    RequireUserGenreMatch = SelectedGenreOption == CampaignRules.MemberGenres
                }),
                () => MessagingCenter.Send(this, "CloseEditCampaign")));
        }

        public bool UseCommentPlus
        {
            get => _useCommentPlus;
            set => SetProperty(ref _useCommentPlus, value);
        }

        /// <summary>Whether the member's plan allows the custom rules.</summary>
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

        /// <summary>
        /// A fixed value exposed for binding; nothing in this class applies it to MaxFollowers.
        /// </summary>
        public double MinFollowerRule => 100;

        public bool UseMaxFollowers
        {
            get => _useMaxFollowers;
            set => SetRule(ref _useMaxFollowers, value, nameof(MaxFollowersText));
        }

        public double MaxFollowers
        {
            get => _maxFollowers;
            set => SetRule(ref _maxFollowers, value, nameof(MaxFollowersText));
        }

        /// <summary>
        /// Formatted with the current culture, e.g. 10000 shows as "10,000" under an English
        /// culture.
        /// </summary>
        public string MaxFollowersText => UseMaxFollowers ? $"Reposters with up to {MaxFollowers:N0} followers" : "Limit reposters' followers";

        public double MinRepostRule => 1;

        public bool UseMaxDayReposts
        {
            get => _useMaxDayReposts;
            set => SetRule(ref _useMaxDayReposts, value, nameof(MaxDayRepostsText));
        }

        public double MaxDayReposts
        {
            get => _maxDayReposts;
            set => SetRule(ref _maxDayReposts, value, nameof(MaxDayRepostsText));
        }

        public string MaxDayRepostsText => UseMaxDayReposts ? $"Reposters who repost up to {MaxDayReposts:N0} times a day" : "Limit reposters' reposts a day";

        public double MinDayAvgRepostsRule => 1;

        public bool UseMaxDayAvgReposts
        {
            get => _useMaxDayAvgReposts;
            set => SetRule(ref _useMaxDayAvgReposts, value, nameof(MaxDayAvgRepostsText));
        }

        public double MaxDayAvgReposts
        {
            get => _maxDayAvgReposts;
            set => SetRule(ref _maxDayAvgReposts, value, nameof(MaxDayAvgRepostsText));
        }

        /// <summary>The text of the average reposts rule.</summary>
        public string MaxDayAvgRepostsText => UseMaxDayAvgReposts
            ? $"Reposters who average up to {MaxDayAvgReposts:N0} reposts a day"
            : "Limit reposters' average reposts a day";

        public IMvxAsyncCommand EditCampaignCommand { get; }

        /// <summary>
        /// A missing plan leaves AllowCustom false.
        /// </summary>
        public override Task Initialize()
            => RunApiAsync(async () => AllowCustom = (await _account.GetCurrentUserAsync(false)).SubscriptionPlan?.CustomCampaigns == true);

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);
            // Without a campaign in the bundle the defaults above stay in place.
            var campaign = RepostCampaign;
            if (campaign == null)
            {
                return;
            }

            // The backing fields are written directly, so no change events or text refreshes fire
            // here.
            _useCommentPlus = campaign.EnableIncentivisedCommentRules;
            // Maps the two stored flags back to one of the genre options.
            _selectedGenreOption = CampaignRules.GenreOption(campaign.RequireGenreMatch, campaign.RequireUserGenreMatch);
            // A null limit means the rule is off and keeps the default value ready, e.g. no
            // follower limit leaves 10000 with the switch off, while a limit of 5000 turns the
            // switch on at 5000.
            _useMaxFollowers = campaign.MaxReposterFollowers != null;
            _maxFollowers = campaign.MaxReposterFollowers ?? _maxFollowers;
            _useMaxDayReposts = campaign.DayRepostLimit != null;
            _maxDayReposts = campaign.DayRepostLimit ?? _maxDayReposts;
            _useMaxDayAvgReposts = campaign.DayRepostAvgLimit != null;
            _maxDayAvgReposts = campaign.DayRepostAvgLimit ?? _maxDayAvgReposts;
        }

        /// <summary>
        /// Rounds the double to the nearest int, with ties going to even under Math.Round's
        /// default, so 2.5 sends 2 and 2.6 sends 3; a switched-off rule sends null.
        /// </summary>
        private static int? Rule(bool use, double value) => use ? (int)Math.Round(value) : null;

        /// <summary>
        /// Shared by the rule switches and values: on a real change it also announces the rule's
        /// text, since that text reads both.
        /// </summary>
        private void SetRule<T>(ref T storage, T value, string textName, [CallerMemberName] string propertyName = null)
        {
            if (SetProperty(ref storage, value, propertyName))
            {
                RaisePropertyChanged(textName);
            }
        }
    }
}
