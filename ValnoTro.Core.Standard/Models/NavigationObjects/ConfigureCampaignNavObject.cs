/*
 * Holds a Track and a Playlist, passed together as one navigation parameter.
 */
using ZendaVia.Web.Api.Models.Shared;

namespace ValnoTro.Core.Standard.Models.NavigationObjects
{
    public class ConfigureCampaignNavObject
    {
        public Track Track { get; set; }
        public Playlist Playlist { get; set; }
    }
}
