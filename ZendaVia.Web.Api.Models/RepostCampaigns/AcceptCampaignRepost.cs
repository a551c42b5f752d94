namespace ZendaVia.Web.Api.Models.RepostCampaigns
{
    /// <summary>
    /// A request to accept a repost. This includes extra parameters to be served to the artist after accepting the repost (like the optional track comment).
    /// </summary>
    public class AcceptCampaignRepost
    {
        public bool FollowedSubmitter { get; set; }

        public bool FollowedArtist { get; set; }

        public bool TrackLike { get; set; }

        public string TrackComment { get; set; }

        public bool AcceptLessCredits { get; set; }

        public bool FavouriteSubmitter { get; set; }
    }
}
