/*
 * Holds the current member, passed as a navigation parameter.
 */
using ZendaVia.Web.Api.Models.Users;

namespace ValnoTro.Core.Standard.Models.NavigationObjects
{
    public class EmailConfirmationNavObject
    {
        public CurrentUserLegacy CurrentUser { get; set; }
    }
}
