using System;
using System.Globalization;

using Xamarin.Forms;

namespace ValnoTro.Core.Forms.Converters
{
    /// <summary>
    /// Converts a value into true when it is null, false when it is set
    /// </summary>
    public class InverseNullToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
