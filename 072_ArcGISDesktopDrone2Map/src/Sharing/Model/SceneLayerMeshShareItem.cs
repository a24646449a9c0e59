using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// Share item for a mesh output (a scene layer package) shared as an integrated mesh scene layer.
    /// </summary>
    internal class SceneLayerMeshShareItem : OutputProductShareItem
    {
        internal SceneLayerMeshShareItem(IProjectOutput output) : base(output)
        {
        }
    }
}
