/*
 * Pulls the Item out of an ItemVisibilityEventArgs so that a list's item-appearing event can pass
 * the record itself to a command; any other value, or null, yields null.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace ValnoTro.Core.Forms.Converters
{
    /// <summary>
    /// Converts the ItemVisibleEventArgs to the record object
    /// </summary>
    public class ItemVisibilityEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as ItemVisibilityEventArgs)?.Item;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
