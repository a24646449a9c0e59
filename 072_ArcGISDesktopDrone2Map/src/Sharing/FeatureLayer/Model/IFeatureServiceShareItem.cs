using ArcGIS.Core.Geometry;

using ArcGIS.Desktop.Drone2Map.Sharing.Model;

using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model
{
    /// <summary>
    /// Defines item-specific operations needed when uploading and sharing a feature service.
    /// </summary>
    internal interface IFeatureServiceShareItem
    {
        /// <summary>
        /// Gets the spatial reference needed for sharing the feature service.
        /// </summary>
        /// <returns></returns>
        Task<SpatialReference> GetSpatialReferenceAsync();

        /// <summary>
        /// invoked after the GDB is finished being created, but before the feature classes are uploaded
        /// Gives the opportunity to modify the GDB and add attachments or what else needs to happen
        /// </summary>
        /// <param name="parms"></param>
        /// <param name="gdbPath"></param>
        /// <returns></returns>
        Task OnBeforeFeatureClassesUploadedAsync(IShareItemParameters parms, string gdbPath);
    }
}
