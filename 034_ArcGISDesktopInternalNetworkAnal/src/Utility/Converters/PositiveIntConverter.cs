/*
 * Parses and formats positive integers where 0 means no value. Parse returns 0 for empty,
 * unparsable or non-positive text, and Describe shows 0 or less as empty text.
 */
using System.Globalization;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
    internal static class PositiveIntConverter
    {
        internal static int Parse(string text)
        {
            if (string.IsNullOrEmpty(text)) { return 0; }
            if (!int.TryParse(text, out var result)) { return 0; }
            if (result > 0) { return result; }
            return 0;
        }

        internal static string Describe(int value)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;

            if (value > 0)
            {
                return value.ToString(culture);
            }

            return string.Empty;
        }
    }
}
