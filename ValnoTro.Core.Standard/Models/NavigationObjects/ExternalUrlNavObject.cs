/*
 * Holds a URL string that is passed as a navigation parameter.
 */
namespace ValnoTro.Core.Standard.Models.NavigationObjects
{
    public class ExternalUrlNavObject
    {
        public string Url { get; set; }
    }
}
