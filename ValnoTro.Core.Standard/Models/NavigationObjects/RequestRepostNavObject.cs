/*
 * Bundles a member summary with a track and a playlist as one navigation object for requesting a
 * repost.
 */
using ZendaVia.Web.Api.Models.Shared;
using ZendaVia.Web.Api.Models.Users;

namespace ValnoTro.Core.Standard.Models.NavigationObjects
{
    public class RequestRepostNavObject
    {
        public UserSummary User { get; set; }
        public Track Track { get; set; }
        public Playlist Playlist { get; set; }
    }
}
