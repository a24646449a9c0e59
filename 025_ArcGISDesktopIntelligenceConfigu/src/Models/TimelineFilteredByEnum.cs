/*
 * Bit flags that combine bitwise, e.g. Selection|Time is 0x09.
 */
using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    [Flags]
    internal enum TimelineFilteredByEnum
    {
        None = 0x00,
        /// <summary>
        /// Alias of None; both are zero.
        /// </summary>
        NotFiltered = None,
        Selection = 0x01,
        Extent = 0x02,
        Range = 0x04,
        Time = 0x08
    }
}
