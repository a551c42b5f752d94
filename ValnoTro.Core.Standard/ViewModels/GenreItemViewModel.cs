namespace ValnoTro.Core.Standard.ViewModels
{
    /// <summary>One of the member's genres in the genres list.</summary>
    public class GenreItemViewModel
    {
        public GenreItemViewModel(string genre)
        {
            Genre = genre;
        }

        public string Genre { get; }
    }
}
