/*
 * Declares three layer editing groups; Elevation is 0, so the default value is Elevation, not
 * None.
 */
using ArcGIS.Core.Data.Raster;

namespace ArcGIS.Desktop.Drone2Map.RasterEditing
{
    internal enum LayerEditingGroupEnum
    {
        Elevation,
        Image,
        None
    }
}
