using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.MosaicDataset;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// A mosaic dataset that the engine keeps the project's images in.
    /// </summary>
    internal abstract class MosaicDatasetOutput : ProjectOutput
    {
        protected MosaicDatasetOutput()
        {
            DataType = ProjectProductDataTypeEnum.MosaicDataset;
            PrependProjectNameToOutput = false;
        }

        /// <summary>
        /// The band count the mosaic dataset is created with; 0 lets the tool take its default.
        /// </summary>
        internal virtual int CreationBandCount { get; set; }

        /// <summary>
        /// The tools that prepare the mosaic dataset for processing; none unless the dataset needs
        /// some.
        /// </summary>
        internal virtual Task<IReadOnlyList<GPToolInfo>> GetProcessingGpToolInfosAsync(IDroneProject project, double? blendWidth = null)
        {
            return Task.FromResult<IReadOnlyList<GPToolInfo>>(new List<GPToolInfo>());
        }

        /// <summary>
        /// Creates the mosaic dataset of the path in its geodatabase (an existing one is deleted
        /// first) and sets how it mosaics its items. False when the project can't run
        /// geoprocessing or a tool fails.
        /// </summary>
        protected async Task<bool> CreateAsync(IDroneProject project, string mosaicDatasetPath, SpatialReference spatialReference,
            string mosaicOperator = Constants.c_DefaultMosaicOperation, bool withColorBalance = false, double blendWidth = Constants.c_DefaultBlendWidth)
        {
            if (project is not IGeoprocessingProject gpProject || string.IsNullOrWhiteSpace(mosaicDatasetPath))
                return false;
            var (gdbPath, name) = DatasetUtils.SplitDatasetPath(mosaicDatasetPath);
            if (gdbPath == null || name == null)
                return false;

            if (await DatasetUtils.Instance.MosaicDatasetExistsAsync(mosaicDatasetPath))
            {
                var deleted = await gpProject.ExecuteGPToolAsync(new GPToolInfo(RemoveMessage, Constants.c_DeleteMosaicDataset_management, ProjectWorkflowCategory.Product,
                    Geoprocessing.MakeValueArray(mosaicDatasetPath, "NO_DELETE_OVERVIEW_IMAGES", "NO_DELETE_ITEM_CACHE", "NO_DELETE_IMAGE_FILES")));
                if (deleted?.Success != true)
                    return false;
            }

            var created = await gpProject.ExecuteGPToolAsync(new GPToolInfo(Label, Constants.c_CreateMosaicDataset_management, ProjectWorkflowCategory.Product,
                Geoprocessing.MakeValueArray(gdbPath, name, spatialReference, CreationBandCount > 0 ? CreationBandCount.ToString(CultureInfo.InvariantCulture) : "#")));
            if (created?.Success != true)
            {
                Drone2MapLogger.Error("Could not create mosaic dataset " + mosaicDatasetPath, nameof(MosaicDatasetOutput), nameof(CreateAsync));
                return false;
            }

            return await RasterDatasetMosaicDatasetSupport.Instance.SetMosaicDatasetPropertiesAsync(project, mosaicDatasetPath,
                withColorBalance ? Constants.c_DefaultApplyCC : "NO_APPLY", mosaicOperator, Constants.c_DefaultMosaicMethod,
                blendWidth.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The tool that sets the raster data type of the mosaic dataset: true color images are
        /// processed imagery, band images generic data. Null before the dataset has a path.
        /// </summary>
        protected Task<GPToolInfo> CreateRasterPropertiesGpToolInfo(IDroneProject project)
        {
            if (project == null || string.IsNullOrWhiteSpace(OutputPath))
                return Task.FromResult<GPToolInfo>(null);
            return Task.FromResult(new GPToolInfo(GeoprocessingLabels.SetRasterProperties, "management.SetRasterProperties", ProjectWorkflowCategory.Product,
                Geoprocessing.MakeValueArray(OutputPath, project.IsRGBProject ? "PROCESSED" : "GENERIC")));
        }
        /// <summary>
        /// The tool that builds the pyramids and statistics of the mosaic dataset's items. Null
        /// before the dataset has a path.
        /// </summary>
        internal GPToolInfo CreateBuildPyramidsAndStatisticsGpToolInfo(IDroneProject project)
        {
            if (project == null || string.IsNullOrWhiteSpace(OutputPath))
                return null;
            return new GPToolInfo(GeoprocessingLabels.BuildingPyramidsAndStats, "management.BuildPyramidsAndStatistics", ProjectWorkflowCategory.Product,
                Geoprocessing.MakeValueArray(OutputPath, "NONE", "BUILD_PYRAMIDS", "CALCULATE_STATISTICS"));
        }

        /// <summary>
        /// The tool that color balances the mosaic dataset by dodging over a second order surface.
        /// Null before the dataset has a path.
        /// </summary>
        internal GPToolInfo CreateColorBalanceGpToolInfo(IDroneProject project)
        {
            if (project == null || string.IsNullOrWhiteSpace(OutputPath))
                return null;
            return new GPToolInfo(GeoprocessingLabels.ColorBalancing, "management.ColorBalanceMosaicDataset", ProjectWorkflowCategory.Product,
                Geoprocessing.MakeValueArray(OutputPath, "DODGING", "SECOND_ORDER"));
        }

        /// <summary>
        /// The tool that builds the mosaic dataset's seamlines by the parameters' method, blend type
        /// and width ("#" leaves a value to the tool). Null before the dataset has a path.
        /// </summary>
        internal GPToolInfo CreateBuildSeamlinesGpToolInfo(IDroneProject project, Processing.OM.Parameters.BuildSeamlinesParameters parms)
        {
            if (project == null || string.IsNullOrWhiteSpace(OutputPath))
                return null;
            parms ??= new Processing.OM.Parameters.BuildSeamlinesParameters();
            return new GPToolInfo(GeoprocessingLabels.BuildingSeamlines, "management.BuildSeamlines", ProjectWorkflowCategory.Product,
                Geoprocessing.MakeValueArray(OutputPath, "#", "NORTH_WEST", "ASCENDING", "#", "#", "#", parms.ComputationMethod,
                    parms.BlendWidth.HasValue ? parms.BlendWidth.Value.ToString(CultureInfo.InvariantCulture) : "#", parms.BlendType));
        }
    }
}
