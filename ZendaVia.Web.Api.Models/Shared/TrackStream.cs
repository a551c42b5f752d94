/*
 * Unsigned and signed stream URLs for one track, keyed by both its local Id and its ExternalId.
 */
namespace ZendaVia.Web.Api.Models.Shared
{
    public class TrackStream
    {
        public int Id { get; set; }
        public int ExternalId { get; set; }
        public string StreamUrl { get; set; }
        public string SignedStreamUrl { get; set; }
    }
}
