/*
 * Holds a RepostRequest that is handed over as a navigation parameter.
 */
using ZendaVia.Web.Api.Models.RepostRequests;

namespace ValnoTro.Core.Standard.Models.NavigationObjects
{
    public class RateRepostNavObject
    {
        public RepostRequest RepostRequest { get; set; }
    }
}
