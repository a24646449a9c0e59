/*
 * A WPF validation rule rejects text that is empty, all white space, or starts or ends with white
 * space; when internal white space is not supported, it also rejects text containing any white
 * space, and every failure returns the same resource message.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>Refuses an empty name, a name with leading or trailing white space, and, where not supported, one with white space inside.</summary>
    public class WhiteSpaceValidationRule : ValidationRule
    {
        public WhiteSpaceValidationRule(bool supportsInternalWhiteSpace = true)
        {
            SupportsInternalWhiteSpace = supportsInternalWhiteSpace;
        }

        public bool SupportsInternalWhiteSpace { get; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string text = value as string ?? string.Empty;
            // IsNullOrWhiteSpace is checked first, so an empty string never reaches text[0], and a
            // non-string value becomes empty and fails. For example, "a b" passes by default but
            // fails when SupportsInternalWhiteSpace is false.
            bool invalid = string.IsNullOrWhiteSpace(text)
                || char.IsWhiteSpace(text[0]) || char.IsWhiteSpace(text[text.Length - 1])
                || (!SupportsInternalWhiteSpace && text.Any(char.IsWhiteSpace));
            return invalid ? new ValidationResult(false, TravelAttributesPropertyPageViewRes.ValidationResult_WhiteSpace) : ValidationResult.ValidResult;
        }
    }
}
