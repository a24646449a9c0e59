/*
 * A WPF validation rule that turns any value that is not a string into empty text, which passes,
 * and fails text holding a listed character with a formatted message naming the text and the
 * characters found.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>Refuses a name holding a character that brackets or adorns names in network expressions ([ ] &lt; &gt; ! ").</summary>
    public class InvalidCharactersValidationRule : ValidationRule
    {
        internal static readonly char[] InvalidCharacters = { '[', ']', '<', '>', '!', '"' };

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string text = value as string ?? string.Empty;
            // Each character found is kept once, in the order it first occurs: "a[b]c[" gives
            // "[]".
            string found = new string(text.Where(InvalidCharacters.Contains).Distinct().ToArray());
            return found.Length == 0 ? ValidationResult.ValidResult
                : new ValidationResult(false, string.Format(TravelAttributesPropertyPageViewRes.ValidationResult_InvalidCharacters_Format2Arg, text, found));
        }
    }
}
