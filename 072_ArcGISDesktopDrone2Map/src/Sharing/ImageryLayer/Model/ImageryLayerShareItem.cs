/*
 * Share item for imagery layers that wraps any project output unchanged in OutputProductShareItem.
 */
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.ImageryLayer.Model;

internal class ImageryLayerShareItem : OutputProductShareItem
{
    internal ImageryLayerShareItem(IProjectOutput output) : base(output)
    {

    }
}
