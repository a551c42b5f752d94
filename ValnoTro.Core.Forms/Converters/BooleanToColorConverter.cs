using System;
using System.Globalization;

using Xamarin.Forms;

namespace ValnoTro.Core.Forms.Converters
{
    /// <summary>
    /// Converts a boolean into the fallback color resource if true, otherwise returns Transparent
    /// </summary>
    public class BooleanToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var resource = (Color)Application.Current.Resources[(string)parameter];

            return ((bool)value) ? resource : Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
