/*
 * Turns the font family, style and weight strings into a WPF Typeface. BuildTypeface passes the
 * style and weight strings to ConvertFontStyle and ConvertFontWeight. Each of these splits its
 * input on spaces, tries each token with the matching WPF converter, logs and skips tokens that
 * fail, and returns the first token that converts, or Normal if none does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal static class FontHelper
    {
        private static FontStyle ConvertFontStyle(string fontStyleAsString)
        {
            FontStyleConverter converter = new FontStyleConverter();
            // The input must not be null, since Split runs outside the try. For "Bold Italic",
            // "Bold" fails as a style and is skipped, so Italic is returned.
            string[] stringSplit = fontStyleAsString.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            List<FontStyle> retList = new List<FontStyle>();
            foreach (string field in stringSplit)
            {
                try
                {
                    FontStyle fontstyle = (FontStyle)converter.ConvertFromString(field);
                    retList.Add(fontstyle);
                }
                catch (Exception ex)
                {
                    ModuleICAP.Instance.EventLogger?.EventLogException(ex, "ConvertFontStyle");
                    continue;
                }
            }
            if (!retList.Any())
            {
                return FontStyles.Normal;
            }
            return retList[0];
        }

        private static FontWeight ConvertFontWeight(string fontWeightAsString)
        {
            System.Windows.FontWeightConverter converter = new System.Windows.FontWeightConverter();
            string[] stringSplit = fontWeightAsString.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            List<FontWeight> retList = new List<FontWeight>();
            foreach (string field in stringSplit)
            {
                try
                {
                    // With the same "Bold Italic" input, "Bold" converts here and "Italic" fails,
                    // so one combined string can feed both converters.
                    FontWeight fontweight = (FontWeight)converter.ConvertFromString(field);
                    retList.Add(fontweight);
                }
                catch (Exception ex)
                {
                    ModuleICAP.Instance.EventLogger?.EventLogException(ex, "ConvertFontWeight");
                    continue;
                }
            }
            if (!retList.Any())
            {
                return FontWeights.Normal;
            }
            return retList[0];
        }

        internal static Typeface BuildTypeface(string fontFamily, string fontStyle, string fontWeight, string backupFont = "Arial")
        {
            var fontFamily1 = new FontFamily(fontFamily);
            var style1 = ConvertFontStyle(fontStyle);
            var weight1 = ConvertFontWeight(fontWeight);
            FontFamily fontFamilyB = new FontFamily(backupFont);
            // The backup family is the Typeface's fallback for glyphs the primary family lacks,
            // and the stretch is always Normal.
            return new Typeface(fontFamily1, style1, weight1, FontStretches.Normal, fontFamilyB);
        }
    }
}
