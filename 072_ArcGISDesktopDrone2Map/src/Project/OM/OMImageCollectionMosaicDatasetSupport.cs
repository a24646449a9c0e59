using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.MosaicDataset;
using ArcGIS.Desktop.Drone2Map.Project;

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
    }
}
