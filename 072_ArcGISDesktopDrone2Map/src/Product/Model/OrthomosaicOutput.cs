/*
 * Describes the full orthomosaic product. It can be clipped into a clipped orthomosaic, is the
 * first tile-package candidate, and hosts processing for spectral-index products. A static
 * constructor builds the hosted type list once per type: it asks the workspace engine to create an
 * output for every product enum value and keeps those whose data type is a spectral index layer.
 * When overwrite is set, any existing file or folder at the project target path is deleted as a
 * dataset before the base copy runs. Name and label follow the engine as in the clipped variant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Util;

using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    class OrthomosaicOutput : CompositableRasterOutput, IProcessingHost, ISpectralProfileChartSource, IRasterIndicesSource, IClipSource, IProductGroup, ITilePackageSource, IEngineAware
    {
        #region Tile Package Source

        public int TilePackagePriority => 1;

        #endregion

        #region Clip Source

        public ProjectProductTypeEnum DerivedClippedProductType => ProjectProductTypeEnum.ClippedOrthomosaic;

        #endregion

        #region Spectral Profile

        public int SpectralProfileSourcePriority => 2;

        #endregion

        #region Raster Indices Source

        public int RasterIndicesSourcePriority => 2;

        #endregion

        #region Processing

        private static readonly List<ProjectProductTypeEnum> _processingHostList;

        static OrthomosaicOutput()
        {
            _processingHostList = new List<ProjectProductTypeEnum>();
            // Enum values for which CreateOutput returns null are skipped. This runs on first use
            // of the type, so the module instance and its engine interface must already be
            // available.
            var products = Enum.GetValues(typeof(ProjectProductTypeEnum)).Cast<ProjectProductTypeEnum>().ToList()
                .Select(x => Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(x))
                .Where(x => x != null && x.DataType == ProjectProductDataTypeEnum.SpectralIndexLayer)
                .Select(x => x.Type).ToList();
            _processingHostList.AddRange(products);
        }

        public virtual IReadOnlyList<ProjectProductTypeEnum> ProcessingHostList => _processingHostList;

        /// <summary>
        /// Returns a new empty list on each read, so no types are enabled through this host unless
        /// a subclass overrides it.
        /// </summary>
        public virtual IReadOnlyList<ProjectProductTypeEnum> ProcessingHostEnableTypes => new List<ProjectProductTypeEnum>();


        #endregion

        protected override async Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true, bool deleteSource = false)
        {

            if (overwrite)
            {
                var primaryOutputPath = await GetProjectOutputTargetPathAsync(droneProject);
                try
                {
                    // The target may be a single file or a folder-based dataset, so both are
                    // checked.
                    if (System.IO.File.Exists(primaryOutputPath) || System.IO.Directory.Exists(primaryOutputPath))
                    {
                        await QueuedTask.Run(() => DatasetUtils.Instance.DeleteDatasetAsync(primaryOutputPath));
                    }
                }
                catch (Exception ex)
                {
                    // A failed delete is only logged; the base copy still runs with the same
                    // overwrite flag.
                    Drone2MapLogger.Error(ex, nameof(OrthomosaicOutput), nameof(CopyToAsync));
                }
            }

            return await base.CopyToAsync(droneProject, overwrite, deleteSource);

        }

        public override string OutputName => "SURE".Equals(Engine, StringComparison.CurrentCultureIgnoreCase) ? "True Ortho" : "Orthomosaic";
        public override string Label => StringUtils.Instance.GetOrthoResourceString("SURE".Equals(Engine, StringComparison.CurrentCultureIgnoreCase), "Orthomosaic");

        public string Engine => OutputProductUtils.Instance.GetEngineForOutput(this);

        public ProjectProductTypeEnum GroupType => ProjectProductTypeEnum.Orthomosaic;

        public OrthomosaicOutput() 
        {
            Type = ProjectProductTypeEnum.Orthomosaic;
        }
    }
}
