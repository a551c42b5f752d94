using Xamarin.Forms;

namespace ValnoTro.Core.Forms.Pages.Base
{
    /// <summary>
    /// The cell ProfilePage's XAML names for its reposts; the page replaces that template with its
    /// own code-built one when it is made
    /// </summary>
    public class RepostCellView : ViewCell
    {
    }
}
