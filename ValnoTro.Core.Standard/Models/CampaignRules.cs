using System.Collections.Generic;

namespace ValnoTro.Core.Standard.Models
{
    /// <summary>The rules a campaign sets as the pages offer them: CommentPlus's pay and the reposters' genre.</summary>
    public static class CampaignRules
    {
        /// <summary>What a useful comment earns with CommentPlus on, as the pages say.</summary>
        public const int CommentCredits = 2;

        public const string AnyGenre = "Reposters of any genre";
        public const string TargetGenre = "Reposters of its genre";
        public const string MemberGenres = "Reposters of my genres";

        public static IList<string> GenreOptions { get; } = new List<string> { AnyGenre, TargetGenre, MemberGenres };

        public static string GenreOption(bool requireGenreMatch, bool requireUserGenreMatch)
            => requireGenreMatch ? TargetGenre : requireUserGenreMatch ? MemberGenres : AnyGenre;
    }
}
