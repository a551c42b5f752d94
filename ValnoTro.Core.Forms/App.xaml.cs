using System.Reflection;
using Xamarin.Forms;

namespace ValnoTro.Core.Forms
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            ApplyAccentColor(Color.FromHex("FFE947"));
        }

        private static void ApplyAccentColor(Color newAccentColor)
        {
            // This hack replaces the default accent color (blue) with FFE947 for iOS (and other) platforms
            var setter = typeof(Color).GetRuntimeProperty("Accent")?.SetMethod;
            if (setter == null)
            {
                return;
            }

            setter.Invoke(Color.Accent, new object[] { newAccentColor });
        }
    }
}
