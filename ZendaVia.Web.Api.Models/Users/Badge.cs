/*
 * A badge carrying only the members inherited from SummaryBase.
 */
using ZendaVia.Web.Api.Models.BaseTypes;

namespace ZendaVia.Web.Api.Models.Users
{
    public class Badge : SummaryBase
    {
    }
}
