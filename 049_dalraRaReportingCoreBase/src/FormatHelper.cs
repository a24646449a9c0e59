using System;
using System.Text;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// Number formats of field objects, in .NET custom format strings.
    /// </summary>
    public static class FormatHelper
    {
        private const string CurrencySymbol = "$";

        /// <summary>
        /// Builds a format from its parts, e.g. 2 decimals with currency and thousands gives
        /// "$#,##0.00", and 1 decimal with percent gives "0.0%".
        /// </summary>
        public static string Create(int decimals, bool currencySymbol, bool percentSymbol, bool thousands)
        {
            var sb = new StringBuilder();
            if (currencySymbol)
                sb.Append(CurrencySymbol);
            sb.Append(thousands ? "#,##0" : "0");
            if (decimals > 0)
                sb.Append('.').Append('0', decimals);
            if (percentSymbol)
                sb.Append('%');
            return sb.ToString();
        }

        /// <summary>
        /// The number part of a format, without a currency symbol; isCurrency tells whether there
        /// was one. A format of several sections gives its first.
        /// </summary>
        public static string GetNumberPart(string format, out bool isCurrency)
        {
            isCurrency = false;
            if (string.IsNullOrEmpty(format))
                return format;
            int section = format.IndexOf(';');
            string part = section >= 0 ? format.Substring(0, section) : format;
            if (part.Contains(CurrencySymbol))
            {
                isCurrency = true;
                part = part.Replace(CurrencySymbol, "");
            }
            return part.Trim();
        }
    }
}
