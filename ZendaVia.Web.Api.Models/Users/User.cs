/*
 * The public profile of a user, extending UserSummary with location, biography, activity times,
 * rate scores and repost counts. Url is computed from Permalink through the static GetUrl, which
 * other code can call with only a permalink.
 */
using System;

namespace ZendaVia.Web.Api.Models.Users
{
    public class User : UserSummary
    {
        public string Location { get; set; }
        public string Biography { get; set; }
        public int Followings { get; set; }
        public DateTime? LastActiveTime { get; set; }
        public DateTime? LastRepostTime { get; set; }
        public DateTime? LastRepostRemovedTime { get; set; }
        public bool RepostRemovedLast48Hours { get; set; }
        public int? StandardApprovalRate { get; set; }
        public int? StandardResponseRate { get; set; }
        public int? StandardReliabilityScore { get; set; }

        public int RepostsHour { get; set; }
        public int RepostsToday { get; set; }
        public int RepostsTotal { get; set; }
        /// <summary>
        /// Declared virtual so a subclass may override these two values.
        /// </summary>
        public virtual decimal? AverageRepostsPerDay { get; set; }
        public virtual int? PercentageOfDaysReposted { get; set; }

        [Obsolete("Not used anymore")]
        public bool PendingRequest { get; set; }

        public string Url => GetUrl(Permalink);

        /// <summary>
        /// Plain concatenation with no encoding: "abc" gives "/users/abc", and a null permalink
        /// gives "/users/".
        /// </summary>
        public static string GetUrl(string permalink)
        {
            return "/users/" + permalink;
        }
    }
}
