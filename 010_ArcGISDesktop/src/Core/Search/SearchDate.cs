/*
 * Search date choices, each pinned to an explicit number from 0 to 5.
 */
namespace ArcGIS.Desktop.Core.Search
{
    using System;

    internal enum SearchDate
    {
        Today = 0,
        Yesterday = 1,
        Week = 2,
        Month = 3,
        Range = 4,
        Null = 5,
    }
}
