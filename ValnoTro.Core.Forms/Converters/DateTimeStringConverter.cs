/*
 * Turns a DateTime binding value into a relative-time phrase through Humanizer, and returns an
 * empty string for any other value, null included.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

using Humanizer;

namespace ValnoTro.Core.Forms.Converters
{
    /// <summary>
    /// Converts the DateTime object to a humanized relative time string
    /// </summary>
    public class DateTimeStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string output;

            if (value is DateTime date)
            {
                // If humanizing in the current culture throws ArgumentException, the call is
                // retried in en-US, and that result is returned without a null check.
                try
                {
                    output = date.Humanize() ?? string.Empty;
                }
                catch (ArgumentException)
                {
                    output = date.Humanize(null, null, new CultureInfo("en-US"));
                }
            }
            else
            {
                return string.Empty;
            }

            return output;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
