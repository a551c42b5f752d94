namespace ZendaVia.Web.Api.Models.RepostRequests
{
    /// <summary>
    /// A request to reject a repost request made by an artist. This includes an optional rejected reason which can be served to an artist.
    /// </summary>
    public class RejectRepostRequest
    {
        public string RejectedReason { get; set; }

        public bool BlacklistSubmitter { get; set; }
    }
}
