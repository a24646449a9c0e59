/*
 * Produces the project's DSM product by copying an existing orthorectification DSM raster into a
 * compressed, tiled GeoTIFF with pyramids, but only when that raster came from the sparse point
 * cloud. The copy is then registered as a Dsm output. ExecuteAsync looks up the source output and
 * runs the CopyRaster geoprocessing tool through the project's GP support. It then hands the copy
 * and the other files in its temp folder to OutputProductUtils. MustRunAsync lets the task run
 * only when Dsm is an enabled product, and the OrthorectificationDsm output is declared as a
 * prerequisite.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DynamicMosaic
{
    internal class GenerateDsmFromBlockAdjustDSMTask : OMProcessingTaskWithOutputDependencies, IRemoveMapProductLayersBeforeRun, ISurfaceReconStepTask
    {
        public override OMProcessingTaskId TaskId => OMProcessingTaskId.DsmFromBlockAdjustedDSM;

        #region ISurfaceReconStepTask Members
        public int SurfaceReconTaskOrder => OMTaskUtils.Instance.GetSurfaceReconstructionProcessingPosition(this);
        #endregion // ISurfaceReconStepTask Members

        public override OMProductStepEnum ProductStep => OMProductStepEnum.Dsm;
        public override string StartingMessage => OMProcessingTasks.GeneratingDsm;
        public override string FailedMessage => OMProcessingTasks.GeneratingDsmFailed;
        public override string CompletedMessage => OMProcessingTasks.GeneratedDsm;
        public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
        {
            // Null options give null parameters.
            return options?.GenerateDsmParameters;
        }

        protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters procParams, IOMDroneProject project, IProcessorState processorState, string processingId, CancellationToken token)
        {
            OMProcessingTaskResponse response = new OMProcessingTaskResponse(OMTaskUtils.Instance.GetProcessingStepFromTask(this), ProductStep, TaskId);

            // GP tools run through LoggingAndGpSupport, so a project without it gets an error and
            // no output.
            if (project is not LoggingAndGpSupport lggProject)
            {
                response.AddError(OMProcessingTasks.ThereWasAnErrorCopyingRaster);
                return response;
            }

            // We should have a dsm from the sparse output from last step
            var dsmOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OrthorectificationDsm);
            // Only the first OrthorectificationDsm output is examined; a missing output, null
            // Properties or no ProductSource key all end in the error below.
            if (dsmOutput?.Properties != null && dsmOutput.Properties.TryGetValue("ProductSource", out object source))
            {
                // When ProductSource is set but is not SparsePointCloud, or the raster file is
                // missing, nothing is copied and the response returns with no error and no output.
                if (source?.ToString() == "SparsePointCloud" && File.Exists(dsmOutput.OutputPath))
                {
                    var info = OMTaskUtils.Instance.GetRasterGenerationInfo(project, ProjectProductTypeEnum.Dsm, 1);
                    var output = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.Dsm);
                    // A fresh empty temp directory holds dsm.tif and whatever other files
                    // CopyRaster writes beside it.
                    string tempDSMDirectory = Drone2MapModule.Instance.GetEmptyTempDirectory(isDataProcessing: true);
                    string outputTiff = Path.Combine(tempDSMDirectory, "dsm.tif");

                    var prms = Geoprocessing.MakeValueArray(dsmOutput.OutputPath, outputTiff);
                    // The tile size is used for both dimensions, so a TileSize of 256 becomes "256
                    // 256"; the pyramid setting reuses the resampling method from the raster
                    // generation info.
                    var environments = new List<KeyValuePair<string, string>>
                    {
                        new ("compression", "LZW"),
                        new ("resamplingMethod", info.ResampleMethod),
                        new ("tileSize", $"{info.TileSize} {info.TileSize}"),
                        new ("pyramid", $"PYRAMIDS -1 {info.ResampleMethod} {info.CompressionQuality} NO_SKIP")
                    };

                    var gpInfo = new GPToolInfo(Properties.GeoprocessingLabels.CopyRaster, "management.CopyRaster", ProjectWorkflowCategory.Processing, prms, GPExecuteToolFlags.RefreshProjectItems, environments);
                    // Awaited before the output is registered, so dsm.tif exists when its path is
                    // recorded.
                    await lggProject.ExecuteGPToolAsync(gpInfo);

                    output.SourceProductPath = outputTiff;
                    output.AddProperty("bandCount", 1);
                    OMTaskUtils.Instance.AddFilesInFolderToSourceAuxProductOutput(output, tempDSMDirectory, new List<string>() { outputTiff });

                    // A false result from AddOutputAsync is turned into a generic DEM error on the
                    // response.
                    if (!await OutputProductUtils.Instance.AddOutputAsync(response, project, output, true, false, true))
                    {
                        response.AddError(OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
                    }
                }
            }
            else
            {
                response.AddError(OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
            }
            

            return response;
        }

        public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
        {
            // Returns true only when Dsm is among the enabled output product types; a null project
            // or null list gives false.
            if (project?.EnabledOutputProductTypes?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Dsm) == null)
                return Task.FromResult(false);
            else
                return Task.FromResult(true);
        }
        #region ProcessingTask Members

        #region IRemoveMapProductsBeforeRun Members
        /// <summary>
        /// Existing Dsm and shaded relief layers are listed for removal from the map before this
        /// task runs.
        /// </summary>
        public IReadOnlyList<ProjectProductTypeEnum> LayerRemovalProducts { get; } = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.Dsm,
            ProjectProductTypeEnum.DsmShadedRelief
        };
        #endregion // IRemoveMapProductLayersBeforeRun Members

        /// <summary>
        /// The OrthorectificationDsm output must exist for the task to run, since it is the raster
        /// that gets copied.
        /// </summary>
        protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning { get; }
            = new List<ProjectProductTypeEnum>() { ProjectProductTypeEnum.OrthorectificationDsm };
        #endregion //ProcessingTask Members
    }
}
