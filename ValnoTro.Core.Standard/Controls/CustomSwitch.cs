/*
 * A Switch subclass that adds nothing to Switch.
 */
using Xamarin.Forms;

namespace ValnoTro.Core.Standard.Controls
{
    public class CustomSwitch : Switch
    {
    }
}
