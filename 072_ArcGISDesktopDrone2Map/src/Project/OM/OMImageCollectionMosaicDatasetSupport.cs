using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.MosaicDataset;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Project.OM
{
    /// <summary>
    /// Support of the project's image collection (the workspace mosaic dataset of the images).
    /// </summary>
    internal class OMImageCollectionMosaicDatasetSupport : RasterTypeMosaicDatasetSupport
    {
        internal static OMImageCollectionMosaicDatasetSupport Instance { get; } = new OMImageCollectionMosaicDatasetSupport();

        private OMImageCollectionMosaicDatasetSupport()
        {
        }

        /// <summary>
        /// Takes the images of the parameters out of the project's image collection: all of them
        /// (the tool without a query), else the items of the object ids; true when there is nothing to
        /// remove, false without the collection, when the project allows no change or the tool fails.
        /// </summary>
        public async Task<bool> RemoveRastersAsync(IDroneProject project, RemoveRastersParameters parameters)
        {
            var mdPath = project?.ProjectOutputs?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset)?.OutputPath;
            if (parameters == null || string.IsNullOrWhiteSpace(mdPath))
                return false;
            if (parameters.RemoveAllImages)
            {
                if (await CanAddRastersAsync(project, mdPath) == false)
                    return false;
                return await RemoveRastersInternalAsync(project, Geoprocessing.MakeValueArray(mdPath, ""));
            }
            if (parameters.ObjectIds == null || parameters.ObjectIds.Count == 0)
                return true;
            return await RemoveRastersAsyncInternal(project, mdPath, parameters.ObjectIds);
        }

        /// <summary>
        /// Gives each project image the object id of its item in the project's image collection
        /// (the catalog item whose name is the image's file name without extension); an image
        /// without an item keeps none. The project file is saved when an id changed.
        /// </summary>
        public Task SynchronizeMosaicIdsToProjectImagesAsync(IDroneProject project)
        {
            var mdPath = project?.ProjectOutputs?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset)?.OutputPath;
            if (string.IsNullOrWhiteSpace(mdPath))
                return Task.CompletedTask;
            return QueuedTask.Run(() =>
            {
                var (gdbPath, name) = DatasetUtils.SplitDatasetPath(mdPath);
                var itemIds = new System.Collections.Generic.Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
                using (var gdb = DatasetUtils.Instance.GetFileGeodatabase(gdbPath))
                using (var md = gdb.OpenDataset<ArcGIS.Core.Data.Raster.MosaicDataset>(name))
                using (var catalog = md.GetCatalog())
                using (var cursor = catalog.Search())
                {
                    while (cursor.MoveNext())
                    {
                        using (var row = cursor.Current)
                        {
                            var itemName = row["Name"]?.ToString();
                            if (!string.IsNullOrWhiteSpace(itemName))
                                itemIds.TryAdd(itemName, row.GetObjectID());
                        }
                    }
                }
                bool changed = false;
                foreach (var image in project.ProjectImages.Where(x => !string.IsNullOrWhiteSpace(x.Path)))
                {
                    long? itemId = itemIds.TryGetValue(Path.GetFileNameWithoutExtension(image.Path), out var id) ? id : null;
                    if (image.ItemId != itemId)
                    {
                        image.ItemId = itemId;
                        changed = true;
                    }
                }
                if (changed)
                    project.SaveProjectFile();
            });
        }
    }
}
