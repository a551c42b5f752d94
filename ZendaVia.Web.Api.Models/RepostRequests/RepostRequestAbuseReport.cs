/*
 * An abuse report as an id paired with a free-text reason.
 */
namespace ZendaVia.Web.Api.Models.RepostRequests
{
    using System;

    public class RepostRequestAbuseReport
    {
        public Int32 Id { get; set; }

        public String Reason { get; set; }
    }
}
