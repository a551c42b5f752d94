/*
 * Adds a string extension that shortens text to a given length.
 */
namespace ValnoTro.Core.Standard.Extensions
{
    public static class StringExtensions
    {
        /// <summary>Cuts the text to at most maxLength characters.</summary>
        public static string Truncate(this string value, int maxLength)
        {
            // Null and empty strings are returned as given; "abcdef" with maxLength 4 becomes
            // "abcd".
            if (string.IsNullOrEmpty(value) || value.Length <= maxLength)
            {
                return value;
            }

            return value.Substring(0, maxLength);
        }
    }
}
