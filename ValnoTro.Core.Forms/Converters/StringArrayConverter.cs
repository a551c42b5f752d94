/*
 * Joins a string array with ", " for display and can cap how many entries are shown, adding a
 * count of the rest; a non-array value gives an empty string.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace ValnoTro.Core.Forms.Converters
{
    /// <summary>
    /// Joins the string array into a comma separated string, showing at most the number of items given as parameter
    /// </summary>
    public class StringArrayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string[] array)
            {
                // The limit may come as a boxed int or as a numeric string, as a XAML
                // ConverterParameter usually is; a missing or unparsable value means no limit.
                int? maxPreviewItems = parameter as int?;

                if (maxPreviewItems is null && int.TryParse(parameter as String, out var preview))
                {
                    maxPreviewItems = preview;
                }

                // Example: five items with parameter "3" give "a, b, c + 2 more"; three or fewer
                // items are joined in full.
                return (maxPreviewItems is null || array.Length <= maxPreviewItems)
                    ? String.Join(", ", array)
                    : $"{String.Join(", ", array.Take(maxPreviewItems.Value))} + {array.Length - maxPreviewItems} more";
            }

            return String.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
