using Xamarin.Forms;

namespace ValnoTro.Core.Standard.Controls
{
    /// <summary>An entry that can be marked as holding a valid value.</summary>
    public class LoginEntry : Entry
    {
        public static readonly BindableProperty ValidProperty =
            BindableProperty.Create(nameof(Valid), typeof(bool), typeof(LoginEntry), true);

        public bool Valid
        {
            get => (bool)GetValue(ValidProperty);
            set => SetValue(ValidProperty, value);
        }
    }
}
