/*
 * Wraps one track or one playlist for a picker and tells whether it can be chosen and, if not,
 * why. Track is checked first, and Playlist is the fallback when Track is null.
 */
using ZendaVia.Web.Api.Models.Shared;

namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>One of the member's tracks or playlists to pick, or why it can't be picked.</summary>
    public class SelectItemViewModel
    {
        public SelectItemViewModel(Track track, Playlist playlist)
        {
            Track = track;
            Playlist = playlist;
        }

        public Track Track { get; }

        public Playlist Playlist { get; }

        /// <summary>
        /// A null Track falls through to Playlist, so at least one of the two must be set.
        /// </summary>
        public bool CantSelect => Track?.Unavailable ?? Playlist.Unavailable;

        /// <summary>
        /// Any reason other than the three listed ones, null included, reads as a genre the member
        /// does not repost.
        /// </summary>
        public string InvalidReason => !CantSelect ? null : (Track?.UnavailableReason ?? Playlist.UnavailableReason) switch
        {
            UnavailableReasonEnum.Pending => "Your request for this is waiting for an answer",
            UnavailableReasonEnum.Declined => "Your request for this was declined",
            UnavailableReasonEnum.Reposted => "Reposted already",
            _ => "Not in a genre this member reposts"
        };
    }
}
