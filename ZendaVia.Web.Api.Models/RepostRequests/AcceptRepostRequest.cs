namespace ZendaVia.Web.Api.Models.RepostRequests
{
    /// <summary>
    /// A request to accept a repost request made by an artist. 
    /// This includes extra parameters to be served to the artist after accepting the repost request (like the optional track comment).
    /// </summary>
    public class AcceptRepostRequest
    {
        public bool FollowedSubmitter { get; set; }

        public bool FollowedArtist { get; set; }

        public bool TrackLike { get; set; }

        public string TrackComment { get; set; }

        public bool FavouriteSubmitter { get; set; }
    }
}
