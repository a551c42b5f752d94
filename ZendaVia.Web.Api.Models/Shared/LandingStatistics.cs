/*
 * Counts of reposts, follows or likes, and comments or feedback over the stated Period.
 */
using System;

namespace ZendaVia.Web.Api.Models.Shared
{
    public class LandingStatistics
    {
        public TimeSpan Period { get; set; }
        public int RepostsInPeriod { get; set; }
        public int FollowsLikesInPeriod { get; set; }
        public int CommentsFeedbackInPeriod { get; set; }
    }
}
