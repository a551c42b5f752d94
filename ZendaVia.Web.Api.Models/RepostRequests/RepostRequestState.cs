namespace ZendaVia.Web.Api.Models.RepostRequests
{
    using ZendaVia.Web.Api.Models.BaseTypes;

    /// <summary>
    /// The state of a RepostRequest.
    /// </summary>
    public class RepostRequestState : SummaryBase
    {
    }
}
