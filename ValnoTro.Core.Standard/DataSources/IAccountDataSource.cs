using System.Collections.Generic;
using System.Threading.Tasks;
using ZendaVia.Web.Api.Models.Account;
using ZendaVia.Web.Api.Models.Purchases;
using ZendaVia.Web.Api.Models.BaseTypes;
using ZendaVia.Web.Api.Models.Shared;
using ZendaVia.Web.Api.Models.Users;

namespace ValnoTro.Core.Standard.DataSources
{
    public interface IAccountDataSource
    {
        /// <summary>The signed-in member; a kept copy unless forceRefresh asks the API again.</summary>
        Task<CurrentUserLegacy> GetCurrentUserAsync(bool forceRefresh);

        /// <summary>Trades the code SoundCloud's sign-in handed back for a session, and returns the member.</summary>
        Task<CurrentUserLegacy> ExternalLoginAsync(ExternalLogin login);

        /// <summary>Sets the member's e-mail address, which the API then asks to confirm; returns the member.</summary>
        Task<CurrentUserLegacy> UpdateEmailAsync(string email);

        Task ResendConfirmationAsync();

        /// <summary>The referral code the member was referred with, if any.</summary>
        Task<ReferredInfo> GetReferredInfoAsync();

        Task SetReferralCodeAsync(string referralCode);

        /// <summary>Registers this install for push.</summary>
        Task RegisterDeviceAsync(DeviceRegistration device);

        /// <summary>The genres a member may choose from.</summary>
        Task<string[]> GetGenresAsync();

        /// <summary>Sets the member's genres, which confirms them; returns the member.</summary>
        Task<CurrentUserLegacy> UpdateGenresAsync(string[] genres);

        /// <summary>Forgets the session and the member kept with it.</summary>
        void LogOut();

        /// <summary>Saves the member's settings (direct requests, e-mail and push options); returns the member.</summary>
        Task<CurrentUserLegacy> UpdateSettingsAsync(CurrentUserInfo settings);

        /// <summary>The credit packs on sale.</summary>
        Task<IList<CreditPack>> GetCreditPacksAsync();

        /// <summary>Hands the API the store's receipt of a paid pack, which credits the member once.</summary>
        Task<IapPurchase> CreateIapPurchaseAsync(CreateIapPurchase receipt);

        /// <summary>The member's tracks, newest first; given a member to ask for reposts, each says whether it may be asked for.</summary>
        Task<PagedResultSet<Track>> GetTracksAsync(int? reposterId, int offset, int fetch);

        /// <summary>The member's playlists, as <see cref="GetTracksAsync"/>.</summary>
        Task<PagedResultSet<Playlist>> GetPlaylistsAsync(int? reposterId, int offset, int fetch);
    }
}
