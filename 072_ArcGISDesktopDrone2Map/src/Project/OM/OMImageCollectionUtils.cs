using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Product;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Project.OM
{
    /// <summary>
    /// Reads the items of a project's image collection (its workspace mosaic dataset) through the
    /// engine.
    /// </summary>
    internal class OMImageCollectionUtils
    {
        /// <summary>
        /// The category of the collection's items that processing left out (dropped images).
        /// </summary>
        internal const long InactiveItemCategory = 5L;

        private static readonly Lazy<OMImageCollectionUtils> _instance = new Lazy<OMImageCollectionUtils>(() => new OMImageCollectionUtils());

        internal static OMImageCollectionUtils Instance => _instance.Value;

        /// <summary>
        /// Must run on the worker thread. The items of the project's image collection with their
        /// source paths; null when the project has no image collection.
        /// </summary>
        internal ID2MImageCollectionImageInterop[] GetImageCollection(IDroneProject project)
        {
            Drone2MapModule.EnsureWorkerThread();
            var mdPath = project?.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset)?.OutputPath;
            if (string.IsNullOrWhiteSpace(mdPath))
                return null;
            return Drone2MapModule.Instance.D2MService.Drone2MapNativeService.QueryMosaicDatasetImages(mdPath, false, true, Array.Empty<string>());
        }

        /// <summary>
        /// The active items of the collection whose source image is no longer an enabled image of
        /// the project.
        /// </summary>
        internal IReadOnlyList<ID2MImageCollectionImageInterop> GetImagesToRemove(IDroneProject project, ID2MImageCollectionImageInterop[] imageCollection)
        {
            if (project == null || imageCollection == null)
                return null;
            var enabledPaths = project.ProjectImages.Where(x => x.IsEnabled && !string.IsNullOrWhiteSpace(x.Path)).Select(x => x.Path).ToList();
            return imageCollection.Where(item => item.GetCategory() != InactiveItemCategory
                && !enabledPaths.Any(path => (item.GetPath() ?? string.Empty).Contains(path, StringComparison.InvariantCultureIgnoreCase))).ToList();
        }
    }
}
