/*
 * Initialize loads the member into CurrentUser and copies the address into a separate, editable
 * Email. Save sends the settings first. Only when the trimmed Email differs from the address the
 * API returned does it then change the address, and it closes the page after RunApiAsync reports
 * success. EmailValid is re-raised on each Email change and gates Save.
 */
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MvvmCross.Commands;
using ValnoTro.Core.Standard.DataSources;
using ValnoTro.Core.Standard.Models;
using ValnoTro.Core.Standard.ViewModels.Base;
using Xamarin.Forms;
using ZendaVia.Web.Api.Models.Users;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>
    /// The member's profile settings: the e-mail address, and whether and which direct repost requests
    /// they accept. The switches write into <see cref="CurrentUser"/>, which Save hands to the API with
    /// its e-mail and push options.
    /// </summary>
    public class UserSettingsViewModel : BaseViewModel
    {
        private static readonly Regex EmailFormat = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        private readonly IAccountDataSource _accountDataSource;
        private CurrentUserLegacy _currentUser;
        private string _email;

        public UserSettingsViewModel(IAccountDataSource accountDataSource)
        {
            _accountDataSource = accountDataSource;
            SaveCommand = new MvxAsyncCommand(SaveAsync);
            ResendConfirmationCommand = new MvxAsyncCommand(ResendConfirmationAsync);
        }

        public CurrentUserLegacy CurrentUser
        {
            get => _currentUser;
            private set => SetProperty(ref _currentUser, value);
        }

        public string Email
        {
            get => _email;
            set
            {
                if (SetProperty(ref _email, value))
                {
                    RaisePropertyChanged(nameof(EmailValid));
                }
            }
        }

        /// <summary>
        /// The address is trimmed before matching, so surrounding spaces are allowed. Null counts
        /// as empty and fails.
        /// </summary>
        public bool EmailValid => EmailFormat.IsMatch(Email?.Trim() ?? "");

        public IMvxAsyncCommand SaveCommand { get; }

        public IMvxAsyncCommand ResendConfirmationCommand { get; }

        public override Task Initialize() => RunApiAsync(async () =>
        {
            CurrentUser = await _accountDataSource.GetCurrentUserAsync(true);
            // Email is the copy the entry edits, while CurrentUser.Email keeps the stored address.
            Email = CurrentUser.Email;
        });

        private async Task SaveAsync()
        {
            // With no member loaded or an invalid address, Save does nothing and shows no message.
            if (CurrentUser == null || !EmailValid)
            {
                return;
            }

            var saved = await RunApiAsync(async () =>
            {
                var user = await _accountDataSource.UpdateSettingsAsync(CurrentUser);
                // Compared against the address the settings update just returned, not the one
                // loaded at start.
                if (Email.Trim() != user.Email)
                {
                    user = await _accountDataSource.UpdateEmailAsync(Email.Trim());
                }

                // The reply replaces CurrentUser, so a later Save sends and compares against it.
                CurrentUser = user;
            });
            if (saved)
            {
                MessagingCenter.Send(this, "CloseProfileSettings");
            }
        }

        private async Task ResendConfirmationAsync()
        {
            if (await RunApiAsync(() => _accountDataSource.ResendConfirmationAsync()))
            {
                // CurrentUser is null-checked, so before a load the text shows an empty address.
                Message = new UserMessage("Confirmation sent", $"We sent a new confirmation link to {CurrentUser?.Email}.");
            }
        }
    }
}
