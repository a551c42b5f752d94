/*
 * Holds a client type id and a medium type id for a track play.
 */
namespace ZendaVia.Web.Api.Models.Shared
{
    public class TrackPlayDetails
    {
        public int ClientTypeId { get; set; }
        public int MediumTypeId { get; set; }
    }
}
