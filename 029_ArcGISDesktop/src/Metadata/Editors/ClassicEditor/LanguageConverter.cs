using System.Globalization;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor
{
    /// <summary>Turns the two-letter language codes that users type into the three-letter codes that metadata keeps.</summary>
    internal static class LanguageConverter
    {
        /// <summary>The three-letter (ISO 639-2) code of a two-letter language code; null for a code no language has.</summary>
        internal static string GetThreeLetterCode(string twoLetterCode)
        {
            if (string.IsNullOrEmpty(twoLetterCode) || twoLetterCode.Length != 2)
                return null;
            try
            {
                var culture = CultureInfo.GetCultureInfo(twoLetterCode.ToLowerInvariant());
                if (culture.TwoLetterISOLanguageName != twoLetterCode.ToLowerInvariant())
                    return null;
                return culture.ThreeLetterISOLanguageName;
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
        }
    }
}
