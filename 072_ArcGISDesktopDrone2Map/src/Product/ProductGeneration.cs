/*
 * Builds project outputs from existing products without placing any results in the project itself.
 * A DSM or DTM output becomes a hillshade output, and an orthomosaic tiles folder becomes a tile
 * mosaic dataset output. The hillshade path checks its source, runs the 3d.Hillshade geoprocessing
 * tool into a fresh temporary folder under a GUID file name, and on success returns an output
 * whose SourceProductPath and auxiliary files point into that folder. The tile path only wraps the
 * tiles folder path in a new output. Rejected input and failures return null, and caught
 * exceptions are logged instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Properties;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Single shared instance created through Lazy with a private constructor. Lazy's default
    /// thread-safety mode runs the factory once even when threads race on first access.
    /// </summary>
    internal class ProductGeneration
    {
        private static readonly Lazy<ProductGeneration> _instance = new Lazy<ProductGeneration>(() => { return new ProductGeneration(); });
        internal static ProductGeneration Instance
        {
            get { return _instance.Value; }
        }

        private ProductGeneration()
        {
        }

        /// <summary>
        /// Rejects a null project, a null source, or a source that is not Dsm or Dtm, then
        /// delegates. The private method repeats the same check.
        /// </summary>
        internal async Task<IProjectOutput> CreateDemHillshadeOutputProductAsync(IDroneProject project, IProjectOutput sourceDem)
        {
            if (project == null || sourceDem == null ||
                ((sourceDem.Type != ProjectProductTypeEnum.Dsm) &&
                 (sourceDem.Type != ProjectProductTypeEnum.Dtm)))
            {
                return null;
            }

            return await CreateHillshadeOutputProductAsync(project, sourceDem);
        }

        /// <summary>
        /// Accepts only an OrthomosaicTiles source and always asks for the OrthoTileMosaicDataset
        /// output type.
        /// </summary>
        internal IProjectOutput CreateOrthoTileMosaicDatasetOutputProduct(IDroneProject project, OrthomosaicTilesOutput orthoTileOutput)
        {
            if (project == null || orthoTileOutput == null || orthoTileOutput.Type != ProjectProductTypeEnum.OrthomosaicTiles)
            {
                return null;
            }

            return CreateTileMdOutputProduct(project, ProjectProductTypeEnum.OrthoTileMosaicDataset, orthoTileOutput);
        }

        private async Task<IProjectOutput> CreateHillshadeOutputProductAsync(IDroneProject project, IProjectOutput sourceOutputDem)
        {
            if (project == null || sourceOutputDem == null ||
               ((sourceOutputDem.Type != ProjectProductTypeEnum.Dsm) && (sourceOutputDem.Type != ProjectProductTypeEnum.Dtm)))
            {
                return null;
            }
            // The first test passes if the path is either a file or a directory. The check at 287
            // then requires a file, so a directory source still ends in null.
            var sourceCheckPath = sourceOutputDem.OutputPath;
            if (!File.Exists(sourceCheckPath) && !Directory.Exists(sourceCheckPath))
            {
                return null;
            }

            try
            {
                if (!File.Exists(sourceOutputDem.OutputPath))
                {
                    return null;
                }
                // Dsm maps to DsmHillshade and anything else to DtmHillshade. Taking the else
                // branch for DTM is sound only because the earlier guard limits Type to Dsm or
                // Dtm.
                var hillshade_type = (sourceOutputDem.Type == ProjectProductTypeEnum.Dsm
                    ? ProjectProductTypeEnum.DsmHillshade
                    : ProjectProductTypeEnum.DtmHillshade);

                // The created output may be null. It is checked only after the tool has run, at
                // 329.
                ProjectOutput output = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(hillshade_type);

                // Generate this into a temp folder. When successful, it will get copied into the project 
                // into the appropriate folder - so we don't clutter up the project folder on failure...
                var tempFolder = Drone2MapModule.Instance.GetEmptyTempDirectory(forceDeleteIfExists: true);

                var ext = project.GetProductExtension(output);
                // The GUID name keeps temporary results from colliding. The extension comes from
                // the project's rule for this output type.
                var tempName = Guid.NewGuid().ToString() + ext;

                var tempOutput = Path.Combine(tempFolder, tempName);
                // The tool arguments are positional: the input DEM path first, then the output
                // path.
                var gpValueArray = Geoprocessing.MakeValueArray(sourceCheckPath, tempOutput);
                IList<GPToolInfo> gpToolResults = new List<GPToolInfo>();
                var generateHillshadeGpResult = new GPToolInfo(
                    string.Format(GeoprocessingLabels.GeneratingHillshadeTemplate, hillshade_type), "3d.Hillshade",
                    ProjectWorkflowCategory.Product,
                    gpValueArray, GPExecuteToolFlags.RefreshProjectItems, null);
                gpToolResults.Add(generateHillshadeGpResult);

                // The busy flag is set before the tool runs. It is cleared both in the finally
                // block and at 328, so it is also reset when the project is not an
                // IGeoprocessingProject; in that case success stays false.
                Drone2MapModule.Instance.D2MService.IsGeneratingProduct = true;
                bool success = false;

                if (project is IGeoprocessingProject gp_proj)
                {
                    try
                    {
                        success = await gp_proj.ExecuteGPToolsAsync(gpToolResults, GPExecuteToolFlags.RefreshProjectItems);
                    }
                    finally
                    {
                        Drone2MapModule.Instance.D2MService.IsGeneratingProduct = false;
                    }
                }

                Drone2MapModule.Instance.D2MService.IsGeneratingProduct = false;
                if (success && output != null)
                {
                    // Let the project generate output by copying into the project
                    output.SourceProductPath = tempOutput;

                    // Add the auxiliary files that share the output's name
                    var result_ext = Path.GetExtension(tempOutput);
                    // Matches every file in the temp folder whose name starts with the GUID. With
                    // a .tif extension, the pattern would match "guid.tif" and "guid.tif.aux.xml".
                    // The EndsWith filter then skips the main raster and keeps the companion file.
                    var aux_files = Directory.GetFiles(tempFolder, Path.GetFileNameWithoutExtension(tempName) + ".*");
                    foreach (var aux_file in aux_files)
                    {
                        if (!aux_file.EndsWith(result_ext))
                        {
                            output.AddSourceAuxFile(aux_file);
                        }
                    }

                    return output;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the tool or file calls, is logged and the
                // method returns null.
                Drone2MapLogger.Error(ex);
            }
            return null;
        }

        /// <summary>
        /// The caller chooses tileMDType, but the source must be OrthomosaicTiles whatever type is
        /// requested.
        /// </summary>
        private IProjectOutput CreateTileMdOutputProduct(IDroneProject project, ProjectProductTypeEnum tileMDType, IProjectOutput tileOutput)
        {
            if (project == null || tileOutput == null || tileOutput.Type != ProjectProductTypeEnum.OrthomosaicTiles)
            {
                return null;
            }
            // tiles output path is a folder
            if (!Directory.Exists(tileOutput.OutputPath))
            {
                return null;
            }

            try
            {
                // tiles output path is a folder
                if (!Directory.Exists(tileOutput.OutputPath))
                {
                    return null;
                };
                ProjectOutput output = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(tileMDType);
                if (output != null)
                {
                    // The new output's source is the tiles folder itself. Nothing is copied or
                    // generated here.
                    output.SourceProductPath = tileOutput.OutputPath;
                    return output;
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(ProductGeneration), nameof(CreateTileMdOutputProduct));
            }
            return null;
        }
    }
}
