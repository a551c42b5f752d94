/*
 * Holds a RepostRequest, carried as a navigation parameter.
 */
using ZendaVia.Web.Api.Models.RepostRequests;

namespace ValnoTro.Core.Standard.Models.NavigationObjects
{
    public class RepostRequestNavObject
    {
        public RepostRequest RepostRequest { get; set; }
    }
}
