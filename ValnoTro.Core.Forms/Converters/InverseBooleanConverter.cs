using System;
using System.Globalization;

using Xamarin.Forms;

namespace ValnoTro.Core.Forms.Converters
{
    /// <summary>
    /// Converts true to false and false to true, both ways
    /// </summary>
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }
    }
}
