/*
 * Converts between text and ArcGIS font and color values, and keeps a font selection in step with
 * a font view model. FontControlHelper maps font type names to FontType and converts colors
 * between hex strings and CIMColor. When input is missing or unreadable, the color methods fall
 * back to black with Alpha 100. CustomFontControl owns a FontViewModel whose callback copies the
 * first selected font into its properties and then re-initializes that view model from them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Labeling;

namespace ArcGIS.Desktop.Defense.Common.Helpers
{
    internal class FontControlHelper
    {
        /// <summary>
        /// Matches the exact, case-sensitive enum name, so null or any unmatched text yields
        /// Unspecified, just like the text "Unspecified".
        /// </summary>
        public static FontType GetFontType(string fontType)
        {
            if (FontType.PSOpenType.ToString() == fontType)
            {
                return FontType.PSOpenType;
            }
            else if (FontType.Unspecified.ToString() == fontType)
            {
                return FontType.Unspecified;
            }
            else if (FontType.TrueType.ToString() == fontType)
            {
                return FontType.TrueType;
            }
            else if (FontType.TTOpenType.ToString() == fontType)
            {
                return FontType.TTOpenType;
            }
            else if (FontType.Type1.ToString() == fontType)
            {
                return FontType.Type1;
            }

            return FontType.Unspecified;
        }

        public static CIMColor HexToCIMColor(string hexColor)
        {
            // Missing text gives the same black, Alpha 100 result as the parse-failure path below.
            if (string.IsNullOrEmpty(hexColor))
            {
                return CIMColor.CreateRGBColor(0, 0, 0, 100);
            }

            try
            {
                System.Drawing.Color drawingColor = System.Drawing.ColorTranslator.FromHtml(hexColor);

                // Alpha is taken from the drawing color's byte and capped at 100, so "#FF0000"
                // gives Alpha 100.
                return new CIMRGBColor { R = drawingColor.R, G = drawingColor.G, B = drawingColor.B, Alpha = Math.Min((int)drawingColor.A, 100) };
            }
            catch
            {
                return CIMColor.CreateRGBColor(0, 0, 0, 100);
            }
        }

        /// <summary>
        /// Writes alpha first, then red, green and blue, each as two hex digits, with alpha limited
        /// to 0–100. For example, pure red with Alpha 100 gives "#64FF0000".
        /// </summary>
        public static string CIMColorToARGBHex(CIMColor cimColor)
        {
            if (cimColor == null)
            {
                return "#64000000";
            }

            try
            {
                if (cimColor is CIMRGBColor rgbColor)
                {
                    byte r = (byte)Math.Clamp(rgbColor.R, 0, 255);
                    byte g = (byte)Math.Clamp(rgbColor.G, 0, 255);
                    byte b = (byte)Math.Clamp(rgbColor.B, 0, 255);
                    byte a = (byte)Math.Clamp(rgbColor.Alpha, 0, 100);

                    return $"#{a:X2}{r:X2}{g:X2}{b:X2}";
                }

                // Color models other than RGB are not converted and get the same default as null.
                return "#64000000";
            }
            catch
            {
                return "#64000000";
            }
        }
    }
    internal class CustomFontControl
    {
        /// <summary>
        /// Set once in the constructor, so FontVM always returns the same instance.
        /// </summary>
        private FontViewModel _fontVM = null;
        public CustomFontControl()
        {
            // Hands SelectedFontsChanged to the view model as its callback, which is how the
            // properties below get updated.
            _fontVM = new FontViewModel(SelectedFontsChanged);
        }

        public FontViewModel FontVM => _fontVM;

        public string FontFamilyName { get; set; }

        public string FontStyleName { get; set; }

        public FontType FontType { get; set; }

        public CIMFontVariation[] FontVariationSettings { get; set; }

        private void SelectedFontsChanged(string[] fontNames, string[] fontStyles, FontType[] fontTypes, CIMFontVariation[][] fontVariations)
        {
            // Needs at least one name and arrays of equal length. Otherwise the call is ignored
            // and nothing changes.
            if (fontNames == null || fontStyles == null || fontNames.Length < 1
                || fontNames.Length != fontStyles.Length
                || fontNames.Length != fontTypes.Length
                || fontNames.Length != fontVariations.Length)
            {
                return;
            }

            // Uses only the first entry of each array. Name, style and type are replaced together,
            // while variations are compared separately.
            bool isChanged = FontFamilyName != fontNames[0] || FontStyleName != fontStyles[0] || FontType != fontTypes[0];
            bool isVariationChanged = !TextSymbolUtils.AreFontVariationsEqual(FontVariationSettings, fontVariations[0]);

            if (isChanged)
            {
                FontFamilyName = fontNames[0];
                FontStyleName = fontStyles[0];
                FontType = fontTypes[0];
            }

            if (isVariationChanged)
            {
                FontVariationSettings = fontVariations[0];
            }

            // Runs on every accepted call, even when nothing changed, and pushes the stored values
            // back into the view model.
            _fontVM.Initialize(FontFamilyName, FontStyleName, FontType, FontVariationSettings);
        }
    }
}
