using System;

namespace ArcGIS.Desktop.Internal.Workflow.Utilities
{
    internal static class DateUtilities
    {
        /// <summary>
        /// Adjust the time of a UTC date to a midday
        /// </summary>
        /// <remarks>
        /// The primary use case is for dates that are to be converted to a local date in the UI.
        /// Since we don't show the time there, this adjustment prevents it from showing the wrong date as a result of the conversion.
        /// </remarks>           
        /// <param name="input">Time to convert</param>
        /// <returns>Adjusted time</returns>
        public static DateTime ConvertTimeToMidday(DateTime input)
        {
            //Shift to midday
            //This is a workaround needed to account for the fact that the user's timezone might get them the wrong date 
            //due to the UTC "time" that we apply to the server supplied value.
            //The server returns the due date in UTC, but without any defied time of date
            var shifted = input.Date;
            // Noon keeps the calendar date the same for any time zone offset within ±12 hours.
            shifted = shifted.AddHours(12.0);
            return shifted;
        }
    }
}
