using System;
using System.Globalization;

namespace ArcGIS.Desktop.Internal.Drone2Map
{
    /// <summary>
    /// Dates as the application's reports show them.
    /// </summary>
    internal static class DateTimeExtensions
    {
        /// <summary>
        /// The date alone, in the short date form of the user's culture.
        /// </summary>
        public static string FormatDate(this DateTime date) => date.ToString("d", CultureInfo.CurrentCulture);
    }
}
