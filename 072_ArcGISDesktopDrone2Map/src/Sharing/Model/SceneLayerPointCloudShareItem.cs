using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// Share item for a 3D point cloud output (LAS or scene layer package, clipped ones too) shared
    /// as a point cloud scene layer.
    /// </summary>
    internal class SceneLayerPointCloudShareItem : OutputProductShareItem
    {
        internal SceneLayerPointCloudShareItem(IProjectOutput output) : base(output)
        {
        }
    }
}
