/*
 * Bundles five DateTime values; sequential layout keeps their declared order when the struct is
 * marshaled.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    /// <summary>
    /// Reordering these fields changes that layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct TimelineDateTimes
    {
        public DateTime MinimumDateTime;
        public DateTime MaximumDateTime;
        public DateTime StartDateTime;
        public DateTime EndDateTime;
        public DateTime PreviousStartDateTime;
    }
}
