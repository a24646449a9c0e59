/*
 * Date helpers that compute week and month boundaries, an inclusive range check and a distance in
 * whole calendar months.
 */
using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal static class ExtensionsForDateTime
    {
        public static DateTime FirstDayOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            // Adding 7 before the modulo keeps diff in 0–6, because C# % can return a negative
            // value; for a Sunday with a Monday start, (7 + (0 − 1)) % 7 = 6 steps back to the
            // previous Monday.
            int diff = (7 + (dt.DayOfWeek - startOfWeek)) % 7;
            return dt.AddDays(-1 * diff).Date;
        }
        public static DateTime LastDayOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            DateTime firstDay = dt.FirstDayOfWeek(startOfWeek);
            firstDay = firstDay.AddDays(7);
            // The result is the last tick of the sixth day after the week start rather than
            // midnight, so inclusive comparisons cover that whole day.
            return firstDay.AddTicks(-1);
        }
        public static DateTime FirstDayOfMonth(this DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, 1);
        }
        public static DateTime LastDayOfMonth(this DateTime dt)
        {
            DateTime firstDay = dt.FirstDayOfMonth();
            firstDay = firstDay.AddMonths(1);
            return firstDay.AddTicks(-1);
        }

        /// <summary>
        /// Returns a DateTime of the fifteenth of the month associated with the calling DateTime object
        /// </summary>
        public static DateTime FifteenthOfMonth(this DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, 15);
        }

        public static bool IsWithinDateTimeRange(this DateTime dt, DateTime startDate, DateTime endDate)
        {
            // The bounds are ordered first, so swapped arguments still work, and both ends are
            // inclusive.
            var dateStart = startDate < endDate ? startDate : endDate;
            var dateEnd = endDate > startDate ? endDate : startDate;

            if (dt < dateStart)
                return false;
            if (dt > dateEnd)
                return false;

            return true;
        }

        public static int MonthDifference(this DateTime dt, DateTime dateToCompare)
        {
            // Only year and month count, so January 31 to February 1 gives 1.
            int monthsApart = Math.Abs(dt.Month - dateToCompare.Month + 12 * (dt.Year - dateToCompare.Year));

            return monthsApart;
        }
    }
}
