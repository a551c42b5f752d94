/*
 * Passes a single flag, ShowTutorial, as a navigation parameter.
 */
namespace ValnoTro.Core.Standard.Models.NavigationObjects
{
    public class ConfigureGenresNavObject
    {
        public bool ShowTutorial { get; set; }
    }
}
