/*
 * Parses and formats optional positive doubles, where null stands both for no value and for any
 * zero or negative number.
 */
namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
    internal static class NullablePositiveDoubleConverter
    {
        internal static double? Parse(string text)
        {
            if (string.IsNullOrEmpty(text)) { return null; }
            // double.TryParse uses the current culture, which matches value.ToString() in
            // Describe.
            if (!double.TryParse(text, out var result)) { return null; }
            if (result <= 0d) { return null; }
            return result;
        }

        internal static string Describe(double? value)
        {
            if (!value.HasValue || value.Value <= 0d)
            {
                return string.Empty;
            }

            return value.ToString();
        }
    }
}
