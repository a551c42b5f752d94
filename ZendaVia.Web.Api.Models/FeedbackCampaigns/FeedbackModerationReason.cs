/*
 * Names and describes a moderation reason, with a category and an integer ScoreChange.
 */
namespace ZendaVia.Web.Api.Models.FeedbackCampaigns
{
    public class FeedbackModerationReason
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Category { get; set; }

        public int ScoreChange { get; set; }
    }
}
