/*
 * Moderation input for a feedback response: the chosen reason ids, a suggested rating, the
 * moderated rating and a moderated comment.
 */
using System.Collections.Generic;

namespace ZendaVia.Web.Api.Models.FeedbackCampaigns
{
    public class ModerateFeedbackCampaignResponse
    {
        public IEnumerable<int> SelectedModerationReasons { get; set; }
        public int ModeratedSuggestedRating { get; set; }
        public int ModeratedRating { get; set; }
        public string ModeratedComment { get; set; }
    }
}
