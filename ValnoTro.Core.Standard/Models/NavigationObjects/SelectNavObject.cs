using ZendaVia.Web.Api.Models.Users;

namespace ValnoTro.Core.Standard.Models.NavigationObjects
{
    /// <summary>What a picked track or playlist is for.</summary>
    public enum SelectionForEnum
    {
        Campaigned,
        Requested
    }

    public class SelectNavObject
    {
        public SelectionForEnum SelectionFor { get; set; }
        public UserSummary User { get; set; }
    }
}
