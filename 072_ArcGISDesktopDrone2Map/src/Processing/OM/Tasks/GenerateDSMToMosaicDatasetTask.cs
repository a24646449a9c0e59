using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// Generate DSM to Mosaic Dataset Task
    /// </summary>
    internal class GenerateAndApplyRapidDSMToMosaicDatasetTask : OMProcessingTaskWithOutputDependencies, IOMAdjustImagesProcessingTask
    {
        private static readonly List<ProjectProductTypeEnum> _requiredTypesForRunning = new List<ProjectProductTypeEnum>() { ProjectProductTypeEnum.OMWorkspaceMosaicDataset, ProjectProductTypeEnum.SolutionPointTable};

        /// <summary>
        /// Gets the task identifier.
        /// </summary>
        public override OMProcessingTaskId TaskId => OMProcessingTaskId.GenerateAndApplyRapidDSMToMosaicDataset;
        /// <summary>
        /// Gets the processing step.
        /// </summary>
        public override OMProcessingStepEnum ProcessingStep => OMProcessingStepEnum.AdjustImages;
        /// <summary>
        /// Gets the product step.
        /// </summary>
        public override OMProductStepEnum ProductStep => OMProductStepEnum.NonProduct;
        /// <summary>
        /// Gets the starting message.
        /// </summary>
        public override string StartingMessage => Properties.OMProcessingTasks.GeneratingDsm;
        /// <summary>
        /// Gets the failed message.
        /// </summary>
        public override string FailedMessage => Properties.OMProcessingTasks.GeneratingDsmFailed;
        /// <summary>
        /// Gets the completed message.
        /// </summary>
        public override string CompletedMessage => Properties.OMProcessingTasks.GeneratedDsm;
        /// <summary>
        /// Gets the adjust images's step order.
        /// </summary>
        /// <value>
        /// An Integer specifying the "Adjust Images"'s step order.
        /// </value>
        public int AdjustImagesStepOrder => OMTaskUtils.Instance.GetAdjustImagesPosition(this);

        /// <summary>
        /// Check if the task can be run
        /// </summary>
        /// <param name="project">The project model</param>
        /// <returns> true if the task can be run; otherwise, false.</returns>
        public Task<bool> CanRunAsync(IDroneProject project)
        {
            // Uses the empty processor state so the check can run outside an active processing
            // run.
            return CanRunAsync(project, EmptyProcessorState.Instance);
        }

        /// <summary>
        /// Both the workspace mosaic dataset and the solution point table must exist as outputs
        /// before this task can run.
        /// </summary>
        protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning
        {
            get
            {
                return _requiredTypesForRunning;
            }
        }

        /// <summary>
        /// Gets the parameters from options.
        /// </summary>
        /// <param name="options">The options.</param>
        public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
        {
            // Shares the DSM parameters with the sparse point cloud variant, so one option set
            // drives both tasks.
            return options?.GenerateDsmParameters;
        }

        /// <summary>
        /// Task processing.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="procParams">The processing params.</param>
        /// <param name="processingId">processingId</param>
        /// <param name="token">token</param>
        protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOMDroneProject project, IOrthoMappingProcessingParameters procParams, string processingId, System.Threading.CancellationToken token)
        {
            OMProcessingTaskResponse response = new OMProcessingTaskResponse(ProcessingStep, ProductStep, TaskId);

            // check if the parameters are not null and if the right type
            if (project is LoggingAndGpSupport lgp 
                && procParams is InterpolateFromPointCloudParameters igp
                && project.ProjectOutputs != null)
            {
                // The existing block adjustment DSM is removed before anything is validated, so a
                // run that then fails on missing inputs still leaves the project without its
                // previous DSM.
                await DSMToMosaicDatasetSupport.RemoveExistingBlockAdjustmentDSMAsync(project);

                // Only the first solution point table output is used; a null entry or a blank path
                // makes the task fail with a missing-inputs error instead of running the tool.
                var solPtOut = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.SolutionPointTable);
                if (string.IsNullOrWhiteSpace(solPtOut?.OutputPath))
                {
                    response.AddError(Properties.OMProcessingTasks.TaskIsMissingRequiredInputs);
                    return response;
                }

                var solPtOutShapePath = solPtOut.OutputPath;
                // The cast result is not null-checked, so this depends on the workspace engine
                // returning an OrthorectificationDsmOutput for BlockAdjustDsm.
                var demOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.OrthorectificationDsm) as OrthorectificationDsmOutput;

                // The raster file and its folder come from the same helper the sparse point cloud
                // task uses, so both tasks write the block adjustment DSM to the same place.
                var rasterOutputFile = DSMToMosaicDatasetSupport.GetBlockAdjustmentDSMOutputPath(project, demOutput);
                var rasterOutputFolder = Path.GetDirectoryName(rasterOutputFile);

                // get params interpolationMethod, smoothingMethod and surfaceType
                var interpolationMethod = string.Empty;
                var smoothingMethod = string.Empty;
                var surfaceType = string.Empty;

                // Only dynamic mosaic point cloud DEM parameters supply the interpolation,
                // smoothing and surface settings; any other sparse point cloud parameter type ends
                // the task with a DEM error.
                if (igp.SparsePointCloudParameters is InterpolateFromDynamicMosaicPointCloudDemParameters smParam)
                {
                    interpolationMethod = smParam.InterpolationMethod.ToString();
                    smoothingMethod = smParam.SmoothingMethod.ToString();
                    surfaceType = smParam.SurfaceType;
                }
                else
                {
                    response.AddError(Properties.OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
                    return response;
                }

                // A missing GSD records an error and the task returns before running the tool.
                var gsd = OMTaskUtils.Instance.GetProcessingGsdForProjectOutput(project, ProjectProductTypeEnum.OrthorectificationDsm);
                if (!gsd.HasValue)
                {
                    response.AddError(Properties.OMProcessingTasks.CouldNotEstimateCellSize);
                    return response;
                }

                // The argument order must match the InterpolateFromPointCloud tool signature:
                // input points, output raster, cell size, interpolation method, smoothing method,
                // surface type, and "#" for the remaining argument.
                IReadOnlyList<string> pars = Geoprocessing.MakeValueArray(
                        solPtOutShapePath,
                        rasterOutputFile,
                        gsd.GetValueOrDefault(),
                        interpolationMethod,
                        smoothingMethod,
                        surfaceType,
                        "#");

                // create the params for running the tool
                var rstParams = new GPToolInfo(StartingMessage, "management.InterpolateFromPointCloud", ProjectWorkflowCategory.Processing, pars, GPExecuteToolFlags.RefreshProjectItems);
                // execute the interpolation tool

                var result = await lgp.ExecuteGPToolAsync(rstParams, token);
                // process the result
                if (result.Success)
                {
                    // add the result, if any
                    if (Directory.Exists(rasterOutputFolder))
                    {
                        // If the output folder does not exist after a successful tool run, no
                        // output is added and no error is recorded, so the response reports
                        // neither.
                        demOutput.SourceProductPath = rasterOutputFile;
                        demOutput.AddProperty("ProductSource", "Solution Point Table");
                        // The raster itself is passed so that it is kept out of the auxiliary file
                        // list; the other files in the folder are attached to the output.
                        OMTaskUtils.Instance.AddFilesInFolderToSourceAuxProductOutput(demOutput, rasterOutputFolder, new List<string>() { rasterOutputFile });

                        // The DSM is applied to the mosaic dataset only after the output has been
                        // added to the project, which is when its OutputPath is checked on disk.
                        var addresult = await project.AddOutputAsync(demOutput);
                        if (addresult)
                        {
                            var mdOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset) as OMWorkspaceMosaicDatasetOutput;
                            if (mdOutput != null
                                && System.IO.File.Exists(demOutput.OutputPath)
                                && !string.IsNullOrWhiteSpace(mdOutput.OutputPath))
                            {
                                // A failure while applying the DSM is logged and added to the
                                // response as an error; the DSM output is still returned.
                                try
                                {
                                    await Drone2MapProcessingService.Instance.ApplyDSMToMosaicDatasetAsync(project, mdOutput, demOutput);
                                    // The property is set only when applying succeeded.
                                    mdOutput.AddProperty("BlockAdjustSource", "Solution Point Table");
                                }
                                catch (Exception ex)
                                {
                                    Logging.Drone2MapLogger.Error(ex, nameof(GenerateAndApplyRapidDSMToMosaicDatasetTask), nameof(ExecuteAsync));
                                    response.AddError(Properties.OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
                                }
                            }
                            response.AddOutput(demOutput);
                        }
                        else
                        {
                            // fail if no result
                            response.AddError(Properties.OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
                        }
                    }
                }
                else
                {
                    // add all the error message
                    foreach (var msg in result.Errors)
                    {
                        response.AddError(msg.Text);
                    }
                    // A failed tool result that has no error messages still gets a generic DEM
                    // error, so the response is never reported as a success.
                    if (!response.IsError)
                        response.AddError(Properties.OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
                }
            }
            else
            {
                // fail if no result
                response.AddError(Properties.OMProcessingTasks.InvalidParametersSentToTask);
            }
            // Runs after every branch except the two early returns for a missing solution point
            // table path and unsupported sparse point cloud parameters, so those two paths skip
            // clearing temp files and saving the project.
            project.ClearTempFiles();
            project.Save();
            return response;
        }

        /// <summary>
        /// Must the run asynchronous.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="processor">The processor.</param>
        /// <returns>
        /// Task&lt;System.Boolean&gt; which returns false and specifies Boolean.
        /// </returns>
        public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
        {
            //return task false
            return Task.FromResult(false);
        }
    }

    /// <summary>
    /// Generate DSM to Mosaic Dataset Task
    /// </summary>
    internal partial class GenerateAndApplyDSMToMosaicDatasetTask : DynamicMosaicInterpolateFromPointCloudTask, IOMAdjustImagesProcessingTask
    {
        /// <summary>
        /// Gets the task identifier.
        /// </summary>
        public override OMProcessingTaskId TaskId => OMProcessingTaskId.GenerateAndApplyDSMToMosaicDataset;
        /// <summary>
        /// Gets the processing step.
        /// </summary>
        public override OMProcessingStepEnum ProcessingStep => OMProcessingStepEnum.AdjustImages;
        /// <summary>
        /// Gets the product step.
        /// </summary>
        public override OMProductStepEnum ProductStep => OMProductStepEnum.NonProduct;
        /// <summary>
        /// Gets the starting message.
        /// </summary>
        public override string StartingMessage => Properties.OMProcessingTasks.GeneratingDsm;
        /// <summary>
        /// Gets the failed message.
        /// </summary>
        public override string FailedMessage => Properties.OMProcessingTasks.GeneratingDsmFailed;
        /// <summary>
        /// Gets the completed message.
        /// </summary>
        public override string CompletedMessage => Properties.OMProcessingTasks.GeneratedDsm;
        /// <summary>
        /// Gets the adjust images's step order.
        /// </summary>
        /// <value>
        /// An Integer specifying the "Adjust Images"'s step order.
        /// </value>
        public int AdjustImagesStepOrder => OMTaskUtils.Instance.GetAdjustImagesPosition(this);

        /// <summary>
        /// Gets the parameters from options.
        /// </summary>
        /// <param name="options">The options.</param>
        public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
        {
            return options?.GenerateDsmParameters;
        }

        /// <summary>
        /// Check if the task can be run
        /// </summary>
        /// <param name="project">The project model</param>
        /// <returns> true if the task can be run; otherwise, false.</returns>
        public Task<bool> CanRunAsync(IDroneProject project)
        {
            return CanRunAsync(project, EmptyProcessorState.Instance);
        }

        /// <summary>
        /// Gets the output tiff path.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="output">The output.</param>
        /// <returns>The output tiff path, or an empty string.</returns>
        protected override string GetOutputTiffPath(IOMDroneProject project, IProjectOutput output)
        {
            // Only block adjustment DSM outputs get a path; any other output type, or a null
            // project, gives an empty string.
            var dsmOutput = output as OrthorectificationDsmOutput;
            if (project == null || dsmOutput == null)
                return string.Empty;

            return DSMToMosaicDatasetSupport.GetBlockAdjustmentDSMOutputPath(project, dsmOutput);
        }

        /// <summary>
        /// Task processing.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="procParams">The processing params.</param>
        /// <param name="processingId">processingId</param>
        /// <param name="token">token</param>
        protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOMDroneProject project, IOrthoMappingProcessingParameters procParams, string processingId, System.Threading.CancellationToken token)
        {
            // The previous DSM is removed before the base interpolation runs, so the base task
            // adds a fresh BlockAdjustDsm output rather than keeping the old one.
            await DSMToMosaicDatasetSupport.RemoveExistingBlockAdjustmentDSMAsync(project);

            // The base result is returned; the apply step below adds an error to it when applying fails.
            var res = await base.ExecuteAsync(project, procParams, processingId, token);

            // get the res output
            var dsmOutput = project.ProjectOutputs.FirstOrDefault(x=>x.Type == ProjectProductTypeEnum.OrthorectificationDsm) as OrthorectificationDsmOutput;
            // Looks up the output by type rather than using the base response, so it finds
            // whatever BlockAdjustDsm output the project now holds.
            dsmOutput?.AddProperty("ProductSource", "SparsePointCloud");

            // apply the DSM to the mosaic dataset
            var mdOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset) as OMWorkspaceMosaicDatasetOutput;
            // The DSM is applied only if the raster file exists on disk and the mosaic dataset has
            // a path; otherwise the DSM stays in the project but is not applied.
            if (dsmOutput != null &&
                mdOutput != null && 
                System.IO.File.Exists(dsmOutput.OutputPath) && 
                !string.IsNullOrWhiteSpace(mdOutput.OutputPath))
            {
                // Apply failures are logged and added to the task result as an error.
                try
                {
                    await Drone2MapProcessingService.Instance.ApplyDSMToMosaicDatasetAsync(project, mdOutput, dsmOutput);
                    mdOutput.AddProperty("BlockAdjustSource", "SparsePointCloud");
                }
                catch (Exception ex)
                {
                    Logging.Drone2MapLogger.Error(ex, nameof(GenerateAndApplyDSMToMosaicDatasetTask), nameof(ExecuteAsync));
                    res.AddError(ex.Message);
                }
            }

            // Saved here because the base task may have added outputs and properties were changed
            // above.
            project.Save(); // save the project because new outputs were added
            return res;
        }

        /// <summary>
        /// Check if the task can be run
        /// </summary>
        /// <param name="project">The project model</param>
        /// <param name="processorState">The processor state.</param>
        /// <returns> true if the task can be run; otherwise, false.</returns>
        public override async Task<bool> CanRunAsync(IDroneProject project, IProcessorState processorState)
        {
            return await base.CanRunAsync(project, processorState);
        }

        /// <summary>
        /// Determines whether the task must be run.
        /// </summary>
        /// <param name="project">The project model.</param>
        /// <param name="processor">The processor.</param>
        /// <returns>true if the task must be run; otherwise, false.</returns>
        public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
        {
            // Neither DSM variant is ever forced to run; they run only when selected.
            return Task.FromResult(false);
        }

        /// <summary>
        /// Gets the output product type.
        /// </summary>
        /// <value>
        /// The output product type.
        /// </value>
        public override ProjectProductTypeEnum OutputProductType => ProjectProductTypeEnum.OrthorectificationDsm;
    }

    /// <summary> Defines the <see cref="PrepareTilesResponse" /> </summary>
    internal class PrepareTilesResponse
    {
        /// <summary> Defines the IsError </summary>
        internal bool IsError = false;

        /// <summary> Defines the TilesExist </summary>
        internal bool TilesExist = false;

        /// <summary> Defines the ShapefilePath </summary>
        internal string ShapefilePath = string.Empty;
    }
}
