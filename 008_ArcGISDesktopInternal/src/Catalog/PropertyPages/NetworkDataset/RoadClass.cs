/*
 * Bit flags: Major is Primary | Secondary (3), and Any adds Local for 7.
 */
using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    [Flags]
    public enum RoadClass
    {
        None = 0,
        Primary = 1,
        Secondary = 2,
        Major = Primary | Secondary, // 3
        Local = 4,
        Any = Primary | Secondary | Local
    }
}
