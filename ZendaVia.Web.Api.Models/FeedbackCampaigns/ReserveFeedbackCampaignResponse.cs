/*
 * Reservation input: the credits shown to the user, whether fewer credits are accepted, and a play
 * trace id.
 */
namespace ZendaVia.Web.Api.Models.FeedbackCampaigns
{
    public class ReserveFeedbackCampaignResponse
    {
        public bool AcceptLessCredits { get; set; }
        public int CreditsShownToUser { get; set; }
        public string TrackPlayTraceId { get; set; }
    }
}
