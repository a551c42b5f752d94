using Xamarin.Forms;

namespace ValnoTro.Core.Standard.Controls
{
    /// <summary>The spinner laid over a page while it works.</summary>
    public class LoadingControl : ActivityIndicator
    {
        public void Show()
        {
            IsVisible = true;
            IsRunning = true;
        }

        public void Hide()
        {
            IsRunning = false;
            IsVisible = false;
        }
    }
}
