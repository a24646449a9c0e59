/*
 * Single-bit flags that combine with OR: CreateFGDB | UploadTable is 1 | 4 = 5, and None is 0.
 */
using System;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Locate.Controls
{
    [Flags]
    public enum PortalOperation
    {
        None = 0,
        CreateFGDB = 1 << 0,
        ConvertTable = 1 << 1,
        UploadTable = 1 << 2,
        GeocodeTable = 1 << 3
    }
} // namespace ArcGIS.Desktop.Internal.Mapping.Locate.Controls
