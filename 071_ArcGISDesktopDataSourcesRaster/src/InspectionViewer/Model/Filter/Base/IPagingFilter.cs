using System.Collections.Generic;
using System.Threading.Tasks;

using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Filter.Base
{
    /// <summary>
    /// An Interface to provide paging mechanism in the ImageSourceFilter
    /// </summary>
    internal interface IPagingFilter
    {
        /// <summary>
        /// Load all the images available in the FilterCollection
        /// </summary>
        /// <returns>returns ReadOnlyCollection of IImageSourceInfo</returns>
        Task<IReadOnlyList<IImageSourceInfo>>
            LoadAllAsync();

        /// <summary>
        /// Returns true if there are more images to load in the FilterCollection
        /// </summary>
        /// <returns>true if there are more items to load</returns>
        bool CanLoadMore();

        /// <summary>
        /// Load the next batch from the FilterCollection
        /// </summary>
        /// <returns>returns ReadOnlyCollection of IImageSourceInfo</returns>
        Task<IReadOnlyList<IImageSourceInfo>> LoadMoreAsync();
    }
}
