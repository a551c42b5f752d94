/*
 * Builds a UriImageSource from a URL string that caches the download for one hour; null, empty or
 * unparsable input yields a UriImageSource with no Uri.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace ValnoTro.Core.Forms.Converters
{
    /// <summary>
    /// Converts the url into a Uri Image object
    /// </summary>
    public class UrlToUriImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null)
            {
                return new UriImageSource();
            }
            
            var stringInput = (string)value;

            if (string.IsNullOrEmpty(stringInput))
            {
                return new UriImageSource();
            }

            // new Uri throws for relative or malformed strings, so the catch turns any failure
            // into an empty source instead of letting the binding throw.
            try
            {
                return new UriImageSource { CachingEnabled = true, CacheValidity = TimeSpan.FromHours(1), Uri = new Uri(stringInput) };
            }
            catch (Exception)
            {
                return new UriImageSource();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
