/*
 * Bit flags for HTML elements that can be combined: CData | Closed gives 5.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    using System;

    [Flags]
    public enum HtmlElementFlag
    {
        CData = 1,
        Empty = 2,
        Closed = 4,
        CanOverlap = 8
    }
}
