namespace ZendaVia.Web.Api.Models.Shared
{
    using System;

    /// <summary>
    /// pockets of trace information useful for debugging streaming issues.
    /// </summary>
    public class TrackTraceDetails
    {
        public int ClientTypeId { get; set; }

        public int MediumTypeId { get; set; }

        public string TraceId { get; set; }

        public string Action { get; set; }

        public string StreamUrl { get; set; }

        public string SignedStreamUrl { get; set; }

        public TrackTraceDetails()
        {
        }
    }
}
