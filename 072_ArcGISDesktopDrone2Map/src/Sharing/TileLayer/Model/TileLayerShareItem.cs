using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.TileLayer.Model
{
    /// <summary>
    /// Share item for an output product shared as a tile layer; all state comes from the base
    /// output item.
    /// </summary>
    internal class TileLayerShareItem : OutputProductShareItem
    {
        internal TileLayerShareItem(IProjectOutput output) : base(output) { }
    }
}
