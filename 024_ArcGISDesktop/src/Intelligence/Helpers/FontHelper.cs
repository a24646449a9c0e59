using ArcGIS.Desktop.Intelligence.Models;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    internal static class FontHelper
    {
        internal static FontStyle ConvertFontStyle(string fontStyleAsString)
        {
            var fontStyleConv = new FontStyleConverter();
            // Style text such as "Italic Condensed" is split on spaces; words the converter
            // rejects, such as "Condensed", are logged and skipped.
            var fontStyles = fontStyleAsString.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

            var retVal = new System.Collections.Generic.List<FontStyle>();
            for (int i = 0; i < fontStyles.Length; i++)
            {
                var fontStyleString = fontStyles[i];
                try
                {
                    var fs = (FontStyle)fontStyleConv.ConvertFromString(fontStyleString);
                    retVal.Add(fs);
                }
                catch (Exception e)
                {
                    ProDiagnosticsEventLogger.Instance?.EventLogException(e);
                    // if font style can't be converted by convert from string, skip it
                }
            }
            if (!retVal.Any())
                return FontStyles.Normal;  //just in case
            // When several words convert, the earliest one is used.
            return retVal[0];  // ignore the rest
        }

        internal static FontWeight ConvertFontWeight(string fontWeightAsString)
        {
            var fontWeightCon = new FontWeightConverter();
            // Weight text is split the same way, so in "Bold Italic" only "Bold" converts.
            var fontWeights = fontWeightAsString.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            
            var retVal = new System.Collections.Generic.List<FontWeight>();
            for (int i = 0; i < fontWeights.Length; i++)
            {
                var fontWeightString = fontWeights[i];
                try
                {
                    var fs = (FontWeight)fontWeightCon.ConvertFromString(fontWeightString);
                    retVal.Add(fs);
                }
                catch (Exception e)
                {
                    ProDiagnosticsEventLogger.Instance?.EventLogException(e);
                    // if font weight can't be converted by convert from string, skip it
                }
            }

            // Empty, blank or wholly unrecognised text gives Normal rather than an error.
            if (!retVal.Any())
                return FontWeights.Normal;  //just in case
            return retVal[0];  // ignore the rest
        }

        /// <summary>
        /// expects a single, not space- delimited input such as "Excondensedbold"
        /// </summary>
        /// <param name="fontStyleName"></param>
        /// <returns></returns>
        internal static FontStretch ConvertFontStretch(string fontStyleName)
        {
            // SemiCondensed is checked first because it also contains "Condensed" and would
            // otherwise be reported as Condensed.
            if (fontStyleName.Contains("SemiCondensed"))
                return FontStretches.SemiCondensed;
            if (fontStyleName.Contains("Condensed"))
                return FontStretches.Condensed;
            return FontStretches.Normal;
        }


        /// <summary>
        /// Use to construct typefaces. 
        /// </summary>
        /// <param name="fontFamily">Font Family in form like "Font Family"</param>
        /// <param name="fontStyle">Font built out of styles and stretches in form "Italic Condensed"</param>
        /// <param name="fontWeight"></param>
        /// <param name="backupFont">A backup font in case the constructed type face throws a Glyph Typeface ex</param>
        /// <returns></returns>
        internal static Typeface BuildTypeface(string fontFamily, string fontStyle, string fontWeight, string backupFont = "Arial")
        {
            var fm = new FontFamily(fontFamily);
            // The same style text feeds both style and stretch, so "Italic Condensed" yields an
            // Italic style with Condensed stretch.
            var weigh = FontHelper.ConvertFontStyle(fontStyle);
            var weight = FontHelper.ConvertFontWeight(fontWeight);
            var stretch = FontHelper.ConvertFontStretch(fontStyle);
            // The backup family is handed to the Typeface as its fallback, used when glyphs cannot
            // be loaded from the main family.
            var backupfm = new FontFamily(backupFont);

            return new Typeface(fm, weigh, weight, stretch, backupfm);
        }
    }
}
