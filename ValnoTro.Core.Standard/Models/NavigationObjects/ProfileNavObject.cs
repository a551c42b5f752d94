/*
 * Holds a member's UserSummary, passed as a navigation parameter.
 */
using ZendaVia.Web.Api.Models.Users;

namespace ValnoTro.Core.Standard.Models.NavigationObjects
{
    public class ProfileNavObject
    {
        public UserSummary User { get; set; }
    }
}
