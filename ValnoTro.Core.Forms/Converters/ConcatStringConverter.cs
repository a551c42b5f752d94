using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace ValnoTro.Core.Forms.Converters
{
    /// <summary>
    /// Truncates the string to 100 characters then converts it to a single line string
    /// </summary>
    public class ConcatStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var stringInput = (string) value ?? string.Empty;

            if (stringInput.Length > 100)
            {
                stringInput = stringInput.Substring(0, 100) + "...";
            }

            // Replace new lines with a space and trim off any extra spaces for a clean display 
            return Regex.Replace(stringInput, @"\s+", " ").Replace(Environment.NewLine, " ");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
