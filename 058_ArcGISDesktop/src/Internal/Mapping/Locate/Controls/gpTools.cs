/*
 * Single-bit tool flags that combine with OR: GeocodeAddresses | GeocodeFile is 1 | 4 = 5.
 */
using System;

namespace ArcGIS.Desktop.Internal.Mapping.Locate.Controls
{
    [Flags]
    public enum gpTools
    {
        None = 0,
        GeocodeAddresses = 1 << 0,
        GeocodeLocationsFromTable = 1 << 1,
        GeocodeFile = 1 << 2,
        BatchGeocode = 1 << 3
    }
} // namespace ArcGIS.Desktop.Internal.Mapping.Locate.Controls
