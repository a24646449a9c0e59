using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model
{
    /// <summary>
    /// An output feature class shared as a hosted feature layer.
    /// </summary>
    internal class FeatureServiceShareItem : OutputProductShareItem, IFeatureServiceShareItem
    {
        internal FeatureServiceShareItem(IProjectOutput output) : base(output)
        {
        }

        /// <summary>
        /// The spatial reference of the output's feature class; null when it can't be opened.
        /// </summary>
        public Task<SpatialReference> GetSpatialReferenceAsync()
        {
            return DatasetUtils.Instance.GetFeatureClassSpatialReferenceAsync(Output?.OutputPath);
        }

        /// <summary>
        /// Called with the geodatabase copy of the item before it is uploaded; items whose feature
        /// classes need more in the copy add it here.
        /// </summary>
        public virtual Task OnBeforeFeatureClassesUploadedAsync(IShareItemParameters parms, string gdbPath)
        {
            return Task.CompletedTask;
        }
    }
}
