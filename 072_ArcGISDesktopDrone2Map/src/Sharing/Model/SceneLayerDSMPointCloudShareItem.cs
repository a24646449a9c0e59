using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// Share item for a DSM point cloud output (LAS or scene layer package, clipped ones too)
    /// shared as a point cloud scene layer.
    /// </summary>
    internal class SceneLayerDSMPointCloudShareItem : OutputProductShareItem
    {
        internal SceneLayerDSMPointCloudShareItem(IProjectOutput output) : base(output)
        {
        }
    }
}
