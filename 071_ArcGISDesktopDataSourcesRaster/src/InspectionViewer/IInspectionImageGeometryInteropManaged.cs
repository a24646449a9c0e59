using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer
{
    /// <summary>
    /// Represents an image with geometry
    /// </summary>
    internal interface IInspectionImageGeometryInteropManaged
    {
        /// <summary>
        /// Returns the image id for the image in RasterGroupLayer
        /// </summary>
        long GetImageId();

        /// <summary>
        /// return the ArcGIS.Core.Geometry
        /// </summary>
        Geometry ManagedGeometry { get; }
    }
}
