using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Image;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Image
{
    /// <summary>
    /// Returns whether generation succeeded; the token lets a long batch be cancelled.
    /// </summary>
    internal interface IThumbnailGenerator
    {
        /// <summary>
        /// Generate the thumbnail for images and save it to the passed thumbnailFolder.
        /// </summary>
        Task<bool> GenerateAsync(string thumbnailFolder, IEnumerable<IThumbnailSource> images, CancellationToken cancellationToken);
    }
}
