/*
 * Reads the number out of a text value whose shape is given by a format where '#' stands for
 * digits, throwing with the AEInvalidInput message when the value does not fit.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Helper
{
    internal static class CommonDataHelper
    {
        internal static int GetNumberFromCustomFormatValue(string formatedValue, string customFormat)
        {
            string formatString = "";
            // A value longer than the format collapses each digit run to the format's '#' count,
            // so format "A-##" with "A-123" matches and yields 123.
            if (formatedValue != null && customFormat != null && formatedValue.Length > customFormat.Length)
            {
                int customFormatLen = customFormat.Count(c => c == '#');
                string customFormatRegularExpression = "";
                for (int i = 0; i < customFormatLen; i++)
                {
                    customFormatRegularExpression += "#";
                }

                formatString = Regex.Replace(formatedValue, @"\d+", customFormatRegularExpression);
            }
            else
            {
                // Otherwise each digit becomes one '#', so "A-07" matches "A-##" and yields 7.
                formatString = Regex.Replace(formatedValue, @"\d", "#");
            }

            if (formatString == customFormat && int.TryParse(Regex.Match(formatedValue, @"\d+").Value, out int numericValue))
            {
                return numericValue;
            }

            throw new Exception(ArcGIS.Desktop.Defense.Properties.Resources.AEInvalidInput);
        }
    }
}
