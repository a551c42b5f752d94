/*
 * Drives the e-mail step for the member passed in the bundle; the two Need properties choose
 * between entering an address and confirming the current one. Initialize looks up an existing
 * referral code. Saving validates the address, sends a typed referral code once if none was
 * recorded, updates the e-mail and closes the page. Resending asks for a new confirmation mail.
 */
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models;
using ValnoTro.Core.Standard.Models.NavigationObjects;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.Users;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>
    /// Asks a member without a usable e-mail address for one (with the referral code they came by, if
    /// none is recorded), or one whose address is unconfirmed to confirm or change it.
    /// </summary>
    public class EmailConfirmationViewModel : BaseViewModel
    {
        private static readonly Regex EmailFormat = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        private readonly IAccountDataSource _accountDataSource;
        private CurrentUserLegacy _currentUser;
        private string _email;
        private string _referralCode;
        private bool _hasReferralSet;

        public EmailConfirmationViewModel(IAccountDataSource accountDataSource)
        {
            _accountDataSource = accountDataSource;
            SetEmailCommand = new MvxAsyncCommand(SetEmailAsync);
            ResendConfirmationCommand = new MvxAsyncCommand(ResendConfirmationAsync);
        }

        /// <summary>
        /// True with no member, an address not marked valid, or an empty address.
        /// </summary>
        public bool NeedToSetEmail => _currentUser?.EmailValid != true || string.IsNullOrEmpty(_currentUser.Email);

        /// <summary>
        /// Checked after NeedToSetEmail, whose false value guarantees the member is present.
        /// </summary>
        public bool NeedToConfirmEmail => !NeedToSetEmail && !_currentUser.EmailConfirmed;

        public string CurrentEmailText => $"Your current email is {_currentUser?.Email}";

        public string Email
        {
            get => _email;
            set
            {
                if (SetProperty(ref _email, value))
                {
                    RaisePropertyChanged(nameof(Valid));
                }
            }
        }

        /// <summary>
        /// Trimmed before matching, so surrounding spaces do not fail it; null counts as empty and
        /// fails.
        /// </summary>
        public bool Valid => EmailFormat.IsMatch(Email?.Trim() ?? "");

        /// <summary>The code of the member who referred this one.</summary>
        public string ReferralCode
        {
            get => _referralCode;
            set => SetProperty(ref _referralCode, value);
        }

        public bool HasReferralSet
        {
            get => _hasReferralSet;
            private set => SetProperty(ref _hasReferralSet, value);
        }

        public IMvxAsyncCommand SetEmailCommand { get; }

        public IMvxAsyncCommand ResendConfirmationCommand { get; }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            if (parameters.Data.TryGetValue(nameof(EmailConfirmationNavObject), out var json))
            {
                _currentUser = JsonConvert.DeserializeObject<EmailConfirmationNavObject>(json).CurrentUser;
                // Set on the field so the box starts with the current address without raising
                // Valid.
                _email = _currentUser?.Email;
            }
        }

        public override Task Initialize() => RunApiAsync(async () =>
        {
            var referral = await _accountDataSource.GetReferredInfoAsync();
            if (!string.IsNullOrEmpty(referral?.ReferralCode))
            {
                ReferralCode = referral.ReferralCode;
                HasReferralSet = true;
            }
        });

        private async Task SetEmailAsync()
        {
            if (!Valid)
            {
                Message = new UserMessage("Email", "Please enter a valid email address.");
                return;
            }

            var saved = await RunApiAsync(async () =>
            {
                // A code already recorded, or a blank one, is not sent; marking it set means a
                // retry after a failed e-mail update will not send it twice.
                if (!HasReferralSet && !string.IsNullOrWhiteSpace(ReferralCode))
                {
                    await _accountDataSource.SetReferralCodeAsync(ReferralCode.Trim());
                    HasReferralSet = true;
                }

                // The returned member replaces the one from the bundle, so the flag below reads
                // the updated onboarding steps.
                _currentUser = await _accountDataSource.UpdateEmailAsync(Email.Trim());
            });
            if (saved)
            {
                // Sends true when genres are not yet confirmed, including when the onboarding
                // steps are missing.
                MessagingCenter.Send(this, "CloseEmailConfirmation", _currentUser.OnboardingSteps?.GenresConfirmed != true);
            }
        }

        private async Task ResendConfirmationAsync()
        {
            if (await RunApiAsync(() => _accountDataSource.ResendConfirmationAsync()))
            {
                Message = new UserMessage("Email", $"We have sent a new confirmation email to {_currentUser?.Email}.");
            }
        }
    }
}
