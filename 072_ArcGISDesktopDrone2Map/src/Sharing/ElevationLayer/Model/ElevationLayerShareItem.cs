/*
 * Wraps an output product as an elevation-layer share item, with no behavior beyond its base.
 */
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.ElevationLayer.Model
{
    internal class ElevationLayerShareItem : OutputProductShareItem
    {
        internal ElevationLayerShareItem(IProjectOutput output) : base(output) { }
    }
}
