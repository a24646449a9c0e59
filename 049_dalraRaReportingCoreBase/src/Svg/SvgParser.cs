using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace dalraRa.ReportingCoreBase.Svg
{
    /// <summary>
    /// Reads an SVG document for its size, and rewrites its font references for the exporters.
    /// </summary>
    public class SvgParser
    {
        /// <summary>
        /// The generic family that a font list falls back to when none of its fonts is installed.
        /// </summary>
        public const string FallbackFontFamily = "sans-serif";

        private static readonly string[] GenericFamilies = { "serif", "sans-serif", "monospace", "cursive", "fantasy" };

        private readonly XDocument document;

        public SvgParser(Stream stream)
        {
            document = XDocument.Load(stream);
        }

        public SvgParser(string svg)
        {
            document = XDocument.Parse(svg);
        }

        private XElement Root => document.Root;

        /// <summary>
        /// The width and height attributes, in pixels; 0 for a missing or relative one.
        /// </summary>
        public SizeD GetSvgSize()
        {
            return new SizeD(ReadLength("width"), ReadLength("height"));
        }

        /// <summary>
        /// The size of the viewBox, in pixels; empty without one.
        /// </summary>
        public SizeD GetViewBoxRect()
        {
            var viewBox = (string)Root.Attribute("viewBox");
            if (string.IsNullOrEmpty(viewBox))
                return new SizeD();
            var parts = viewBox.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 4)
                return new SizeD();
            return new SizeD(double.Parse(parts[2], CultureInfo.InvariantCulture), double.Parse(parts[3], CultureInfo.InvariantCulture));
        }

        private double ReadLength(string name)
        {
            var value = (string)Root.Attribute(name);
            if (string.IsNullOrEmpty(value) || value.Contains("%"))
                return 0;
            return SizeValue.ParseSizeValue(value, SvgUnit.px);
        }

        /// <summary>
        /// Makes every font-family, as attribute or in a style, end in a generic family, so text
        /// whose fonts are not installed is still drawn.
        /// </summary>
        public void UpdateFonts()
        {
            foreach (var element in document.Descendants())
            {
                var family = element.Attribute("font-family");
                if (family != null)
                    family.Value = WithFallback(family.Value);

                var style = element.Attribute("style");
                if (style != null && style.Value.Contains("font-family"))
                {
                    var declarations = style.Value.Split(';').Select(d =>
                    {
                        int colon = d.IndexOf(':');
                        if (colon < 0 || d.Substring(0, colon).Trim() != "font-family")
                            return d;
                        return d.Substring(0, colon + 1) + WithFallback(d.Substring(colon + 1));
                    });
                    style.Value = string.Join(";", declarations);
                }
            }
        }

        private static string WithFallback(string fontList)
        {
            var fonts = fontList.Split(',').Select(f => f.Trim().Trim('\'', '"')).ToArray();
            if (fonts.Any(f => GenericFamilies.Contains(f, StringComparer.OrdinalIgnoreCase)))
                return fontList;
            return fontList.TrimEnd() + ", " + FallbackFontFamily;
        }

        public override string ToString()
        {
            return document.ToString(SaveOptions.DisableFormatting);
        }
    }
}
