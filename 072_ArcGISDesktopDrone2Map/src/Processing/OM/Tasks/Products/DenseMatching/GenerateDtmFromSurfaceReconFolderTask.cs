/*
 * Builds a DTM raster from the DSM GeoTIFF tiles that surface reconstruction wrote under
 * Results/DSM/tif. MustRunAsync asks for a run only when Dtm is an enabled output product.
 * CanRunAsync also requires the base checks, an OM project under SURE processing and at least one
 * .tif in that folder, and logs a warning when none is there. ExecuteAsync finds the surface
 * reconstruction folder through the dependency map, converts the tiles into one .tif in a temp
 * folder, builds pyramids and statistics, and registers the file as a Dtm output. Failures inside
 * it are returned as errors on the response. After a successful run, OnTaskRunSuccessfully tags
 * each output with the ProcId of the DSM processing point cloud and saves the project.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DenseMatching
{
    class GenerateDtmFromSurfaceReconFolderTask : OMProcessingTaskWithOutputDependencies,
        IRemoveMapProductLayersBeforeRun, IOM2DProductProcessingTask, IOMIgnoreIfCannotRunTask, IHasRequiredTasks,
        IOMDoNotAddToProjectProcessingHistoryTask
    {
        /// <summary>
        /// Only surface reconstruction is a required product, while the required task list also
        /// names the DSM processing LAS point cloud task.
        /// </summary>
        private static readonly List<ProjectProductTypeEnum> _requiredTypesForRunning = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.OMSurfaceReconstruction,
        };

        private static readonly List<OMProcessingTaskId> _requireTasksForRunning = new List<OMProcessingTaskId>()
        {
            OMProcessingTaskId.GenerateRawPointCloud,
            OMProcessingTaskId.GenerateDSMProcessingLasPointCloud
        };

        /// <summary>
        /// Names the DTM and DTM shaded relief products, exposed through
        /// IRemoveMapProductLayersBeforeRun.
        /// </summary>
        public IReadOnlyList<ProjectProductTypeEnum> LayerRemovalProducts { get; } =
            new List<ProjectProductTypeEnum>()
            {
                ProjectProductTypeEnum.Dtm,
                ProjectProductTypeEnum.DtmShadedRelief
            };

        /// <summary>
        /// Returns null when options is null; otherwise it returns the DTM parameter block held by
        /// the options.
        /// </summary>
        public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
        {
            return options?.GenerateDtmParameters;
        }

        protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning => _requiredTypesForRunning;

        public IReadOnlyList<OMProcessingTaskId> RequiredTasksForRunning => _requireTasksForRunning;

        public override OMProcessingTaskId TaskId => OMProcessingTaskId.DtmFromSurfaceReconFolder;

        public override OMProcessingStepEnum ProcessingStep => OMProcessingStepEnum.Products2d;

        public override OMProductStepEnum ProductStep => (OMProductStepEnum.Dtm);

        public override string StartingMessage => OMProcessingTasks.GeneratingDtm;

        public override string FailedMessage => OMProcessingTasks.GeneratingDtmFailed;

        public override string CompletedMessage => OMProcessingTasks.GeneratedDtm;

        /// <summary>
        /// Sets the position of this task among the 2D product tasks.
        /// </summary>
        public int Product2DStepOrder => 3;

        /// <summary>
        /// Returns true only when Dtm is among the enabled output types; a null project or a null
        /// list gives false.
        /// </summary>
        public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
        {
            if (project?.EnabledOutputProductTypes != null)
            {
                return Task.FromResult(project.EnabledOutputProductTypes.FirstOrDefault(x =>
                    x.Type == ProjectProductTypeEnum.Dtm) != null);
            }

            return Task.FromResult(false);
        }

        public override async Task<bool> CanRunAsync(IDroneProject project, IProcessorState processorState)
        {
            // Checks the conditions in order with short-circuiting: the base check is awaited
            // first, and the SURE check runs only for OM projects that pass it.
            if (await base.CanRunAsync(project, processorState) && project is IOMDroneProject &&
                (Drone2MapModule.Instance.WorkspaceEngineInterface.IsProjectSUREProcessing(project)))
            {

                // Uses the first surface reconstruction output if several exist.
                var surfRecon =
                    project.ProjectOutputs.FirstOrDefault(x =>
                        x.Type == ProjectProductTypeEnum.OMSurfaceReconstruction); //We require a surface reconstruction folder.
                // Returns false without logging when the output or its folder is missing, unlike
                // the empty-tile case below.
                if (surfRecon != null && Directory.Exists(surfRecon.OutputPath))
                {
                    var resultsDSMfolder = Path.Combine(surfRecon.OutputPath, "Results", "DSM", "tif");
                    // Counts only top-level files matching *.tif, so an existing but empty folder
                    // still blocks the run.
                    var canRun = Directory.Exists(resultsDSMfolder) && Directory.GetFiles(resultsDSMfolder, "*.tif").Length > 0;
                    if (!canRun)
                    {
                        project.Log(OMProcessingTasks.NoDsmInSurfaceReconstructionFolder,
                         ProjectWorkflowCategory.Processing, ProjectLogLevel.Basic, MessageType.Warn);
                    }
                    
                    return canRun;
                }
            }

            return false;
        }

        protected override async Task OnTaskRunSuccessfully(IOMDroneProject project, IOrthoMappingProcessingParameters parm, OMProcessingTaskResponse response,
            CancellationToken token)
        {
            // Runs base handling before the null check, so the base call receives a null project
            // too.
            await base.OnTaskRunSuccessfully(project, parm, response, token);

            if (project == null) return;

            if (response?.Outputs != null)
            {
                var dsm = project.ProjectOutputs.FirstOrDefault(x =>
                    x.Type == ProjectProductTypeEnum.ProcessingLasPointCloudDSM);
                // Treats a missing point cloud, missing properties or a missing key as false
                // through "== true", leaving the outputs untagged.
                if (dsm?.Properties?.ContainsKey("ProcId") == true)
                {
                    foreach (var output in response.Outputs)
                    {
                        // Gives every output in the response the same ProcId, linking the DTM to
                        // the point cloud run it was built from.
                        output.AddProperty("CloudSourceProcId", dsm.Properties["ProcId"]);
                    }
                }
            }

            // Saves whenever project is non-null, even when no output was tagged.
            project.Save();
        }

        //input is one of our dsm folders
        protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOMDroneProject project, IOrthoMappingProcessingParameters procParams,
            string processingId, CancellationToken token)
        {
            // Starts the response with no errors or outputs; if the checks below fail, it is
            // returned in that empty state.
            var response = new OMProcessingTaskResponse(ProcessingStep, ProductStep, TaskId);

            // Requires the project to be LoggingAndGpSupport and the parameters to be
            // GenerateDtmParameters; otherwise nothing runs and no error is reported.
            if (project is LoggingAndGpSupport &&
                procParams is GenerateDtmParameters generateDtmParameters &&
                project.ProjectOutputs != null)
            {
                //get the dependency map, we'll use it to find the most recent version of outputs we'll need
                var processor = GenerateDependencyMap(project);
                // Reports missing dependencies as a generic message plus one comma-joined error;
                // for example, two missing items give a single entry "A,B".
                if (processor.MissingDependencies.Any())
                {
                    response.AddError(OMProcessingTasks.TaskIsMissingRequiredInputs);
                    response.AddError(string.Join(",", processor.MissingDependencies));

                    return response;
                }
                // Takes the path from the dependency map rather than from ProjectOutputs as
                // CanRunAsync does.
                var surfRecon =
                    processor.GetOutputPathForProduct(ProjectProductTypeEnum.OMSurfaceReconstruction);
                // Directory.Exists returns false for a null path, so a product the map could not
                // resolve also ends here.
                if (!Directory.Exists(surfRecon))
                {
                    response.AddError(OMProcessingTasks.TaskIsMissingRequiredDependencies);
                    return response;
                }
                var resultsDSMfolder = Path.Combine(surfRecon, "Results", "DSM", "tif");
                if (!Directory.Exists(resultsDSMfolder))
                {
                    response.AddError(OMProcessingTasks.TaskIsMissingRequiredDependencies);
                    return response;
                }
                // Creates the output object up front, but adds it to the project only after the
                // raster and its statistics exist.
                var dtmOutput =
                    (ProjectOutput)Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.Dtm);
                try
                {
                    // Casts directly, which throws if project is not IGeoprocessingProject; the
                    // catch below turns that into the DEM error.
                    var geoProject = (IGeoprocessingProject)project;
                    /*
                            - DSM to DTM
                            - Build Statistics & Pyramids.
                        */
                    var tempOutputFolder = project.GetEmptyTempDirectory(true);

                    //2. get filename
                    var dtmFilename = Drone2MapModule.Instance.WorkspaceEngineInterface.GetLayerNameForProduct(dtmOutput);

                    //3. DSM Tiles to DTM
                    var tiffOutputPath = FileUtils.Instance.NormalizePath(Path.Combine(tempOutputFolder, dtmFilename + ".tif"));
                    // Converts the DSM tile folder into a DTM at tiffOutputPath, named from the
                    // Dtm product's layer name; a false result stops before any pyramids are
                    // built.
                    if (!(await Drone2MapProcessingService.Instance.DSMTilesToDTM(project, resultsDSMfolder, tiffOutputPath)))
                    {
                        response.AddError(OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
                        return response;
                    }

                    //3. Build Statistics and Pyramids (we always build for DTM)
                    if (File.Exists(tiffOutputPath))
                    {
                        //4. Add DTM Output if file exists.

                        var tools = new List<GP.GPToolInfo>();
                        // Passes "#" to keep each tool default; the last two values set a skip
                        // factor of 10 in x and y for the statistics.
                        var args = Core.Geoprocessing.Geoprocessing.MakeValueArray(
                            tiffOutputPath, //in_rasters
                            "#", //resampling_method (default nearest)
                            "#", //compression_method (default = None in UI)
                            "#", //compression_quality (default, 90)
                            "#", //skip_first (default, true)
                            "#", //represent_nodata (default false)
                            "#", //reference_nodata (default false)
                            10, //xskip
                            10); //yskip
                        tools.Add(new GP.GPToolInfo(
                            GeoprocessingLabels.BuildingPyramidsAndStats,
                            "management.BuildPyramidsAndStatistics",
                            ProjectWorkflowCategory.Product,
                            args));
                        // Awaits the tool so pyramids and statistics are written before the file
                        // becomes the output's source.
                        await geoProject.ExecuteGPToolsAsync(tools, GPExecuteToolFlags.None);

                        dtmOutput.SourceProductPath = tiffOutputPath;
                        // Attaches every other file in the temp folder, excluding the tif itself,
                        // as auxiliary files of the output, such as sidecars written by the tool.
                        OMTaskUtils.Instance.AddFilesInFolderToSourceAuxProductOutput(dtmOutput, tempOutputFolder, new List<string>() { tiffOutputPath });
                        // Adds the output to the response only if the project accepted it; a false
                        // result fails the run with the DEM error.
                        if (await project.AddOutputAsync(dtmOutput, true, true))
                            response.AddOutput(dtmOutput);
                        else
                        {
                            response.AddError(OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
                            return response;
                        }


                        // Clears temp files only on this success path; every error return leaves
                        // the temp folder as it is.
                        project.ClearTempFiles();

                        return response;
                    }

                    // Reached when the conversion reported success but no file exists at
                    // tiffOutputPath.
                    response.AddError(OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
                    return response;
                }
                catch (Exception ex)
                {
                    // Logs any exception from the try block, including a failed cast, and converts
                    // it into the same DEM error.
                    Drone2MapLogger.Error(ex,nameof(GenerateDtmFromSurfaceReconFolderTask), nameof(ExecuteAsync), ServiceContracts.ApplicationLoggerType.Main);
                    response.AddError(OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
                    return response;
                }
            }

            // Reached when the project or parameter type checks fail or ProjectOutputs is null;
            // the response then has neither errors nor outputs.
            return response;

        }
    }
}
