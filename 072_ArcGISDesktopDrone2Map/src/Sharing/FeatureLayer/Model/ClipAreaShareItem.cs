using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model
{
    /// <summary>
    /// Represents a clip area that can be shared
    /// </summary>
    internal class ClipAreaShareItem : FeatureServiceShareItem
    {
        /// <summary>
        /// Adds nothing to the feature service item; the type exists to mark clip area outputs.
        /// </summary>
        internal ClipAreaShareItem(IProjectOutput output) : base(output)
        {
        }
    }
}
