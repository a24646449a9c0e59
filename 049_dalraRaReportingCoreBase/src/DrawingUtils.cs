using System.Drawing;
using System.Linq;

namespace dalraRa.ReportingCoreBase
{
    public static class DrawingUtils
    {
        /// <summary>
        /// The format that text is measured and drawn with: typographic, wrapping at words, and
        /// right to left for text written in a right-to-left script.
        /// </summary>
        public static StringFormat GetStringFormat(string text)
        {
            var format = new StringFormat(StringFormat.GenericTypographic);
            format.Trimming = StringTrimming.Word;
            if (text != null && text.Any(IsRightToLeft))
                format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            return format;
        }

        private static bool IsRightToLeft(char c)
        {
            // Hebrew, Arabic, Syriac, Thaana and N'Ko, and the Arabic presentation forms.
            return (c >= '\u0590' && c <= '\u07FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
        }
    }
}
