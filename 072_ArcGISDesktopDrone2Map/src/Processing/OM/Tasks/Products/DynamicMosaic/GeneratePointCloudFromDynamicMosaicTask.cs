/*
 * Produces a LAS point cloud from the project's dynamic mosaic dataset and registers it as a
 * project output. ExecuteAsync checks that the required inputs exist and that the mosaic holds a
 * stereo model. It then takes the matching method from the parameters, prepares an empty temp
 * folder and runs the GeneratePointCloud geoprocessing tool on a QueuedTask. On success it passes
 * that folder to HandleCloudCreatedAsync. Failures are recorded as errors on the returned response
 * instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Drone2Map.Workspace;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DynamicMosaic
{
    /// <summary>
    /// Abstract base for the point cloud tasks. Each derived class only chooses, through
    /// PointCloudProduct, which product type the generated cloud is stored as.
    /// </summary>
    internal abstract class GeneratePointCloudFromDynamicMosaicTask :
        OMProcessingTaskWithOutputDependencies,
        IHasRequiredTasks, ICanRunStatelessProcessingTask,
        ISurfaceReconStepTask
    {
        /// <summary>
        /// The task cannot run until the project has a workspace mosaic dataset output. It is
        /// exposed through RequiredTypesForRunning.
        /// </summary>
        private static readonly List<ProjectProductTypeEnum> _requiredTypesForRunning =
            new List<ProjectProductTypeEnum>()
            {
                ProjectProductTypeEnum.OMWorkspaceMosaicDataset
            };

        /// <summary>
        /// Block adjustment and stereo model building must both have run before this task, since
        /// the tool reads stereo pairs from the adjusted mosaic.
        /// </summary>
        private static readonly List<OMProcessingTaskId> _requiredTasksForRunning =
            new List<OMProcessingTaskId>()
            {
                OMProcessingTaskId.ApplyBlockAdjustment,
                OMProcessingTaskId.BuildStereoModel
            };

        #region Abstract member
        /// <summary>
        /// The product type the new cloud is registered under. The cloud is only added when the
        /// project has this type enabled.
        /// </summary>
        protected abstract ProjectProductTypeEnum PointCloudProduct { get; }
        #endregion

        #region Implementation of OMProductStepTaskBase

        public override OMProductStepEnum ProductStep => OMProductStepEnum.NonProduct;

        public override string StartingMessage => Properties.OMProcessingTasks.GeneratingPointCloud;

        public override string FailedMessage => Properties.OMProcessingTasks.GeneratePointCloudFailed;

        public override string CompletedMessage => Properties.OMProcessingTasks.GeneratedPointCloud;

        /// <summary>
        /// The ordering among surface reconstruction steps is worked out by OMTaskUtils from this
        /// task instance.
        /// </summary>
        public int SurfaceReconTaskOrder => OMTaskUtils.Instance.GetSurfaceReconstructionProcessingPosition(this);

        public Task<bool> CanRunAsync(IDroneProject project)
        {
            // Checks whether the task can run without any processing state, using the shared empty
            // state object.
            return CanRunAsync(project, EmptyProcessorState.Instance);
        }

        protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters procParams,
            IOMDroneProject project, IProcessorState processorState, string processingId, CancellationToken token)
        {
            var response = new OMProcessingTaskResponse(OMTaskUtils.Instance.GetProcessingStepFromTask(this), ProductStep, TaskId);

            // If the project lacks logging and geoprocessing support, or has no outputs, nothing
            // runs and the response comes back without errors.
            if (project is LoggingAndGpSupport lgp && project.ProjectOutputs != null)
            {
                // make sure all required inputs are present
                var depMap = GenerateDependencyMap(project);
                // Reports a general message followed by a comma-separated list of the missing
                // dependencies.
                if (depMap.MissingDependencies.Any())
                {
                    response.AddError(Properties.OMProcessingTasks.TaskIsMissingRequiredInputs);
                    response.AddError(string.Join(",", depMap.MissingDependencies));
                    return response;
                }

                // The mosaic output is checked again here because the dependency map may still
                // return null for it.
                var dynamicMosaicOutput = depMap.GetOutput(ProjectProductTypeEnum.OMWorkspaceMosaicDataset);
                if (dynamicMosaicOutput == null)
                {
                    response.AddError(Properties.OMProcessingTasks.RequiredInputsAreMissingFromProject);
                    return response;
                }

                // The stereo model check reads the mosaic dataset, so it runs on the ArcGIS
                // QueuedTask thread.
                var stereoModelBuilt = await QueuedTask.Run(() =>
                    Drone2MapProcessingService.Instance.MosaicDatasetHasStereoModel(dynamicMosaicOutput.OutputPath));
                if (!stereoModelBuilt)
                {
                    response.AddError(Properties.OMProcessingTasks.MosaicDatasetDoesNotContainAStereoModel);
                    return response;
                }

                // If procParams is not GenerateLasPointCloudParameters, or its sparse settings are
                // null, the default matching method is used.
                var cloudParams = (procParams as GenerateLasPointCloudParameters)?.SparsePointCloudParameters;
                var matchingMethod = cloudParams?.MatchingMethod ?? GenerateDynamicMosaicLasPointCloudParameters.DefaultMatchingMethod;

                // An empty temp directory is requested. If it does not exist yet it is created,
                // and a failure to create it is logged and reported as a failed task.
                var lasFolder = Drone2MapModule.Instance.GetEmptyTempDirectory(true);
                if (!Directory.Exists(lasFolder))
                {
                    try
                    {
                        Directory.CreateDirectory(lasFolder);
                    }
                    catch (Exception ex)
                    {
                        Drone2MapLogger.Error(ex, nameof(GeneratePointCloudFromDynamicMosaicTask), nameof(ExecuteAsync));
                        response.AddError(Properties.OMProcessingTasks.GeneratePointCloudFailed);
                        return response;
                    }
                }

                // Tool arguments in order: the mosaic path, the matching method, the output
                // folder, the base name "point_cloud", and a final 0.
                var gpParams = Geoprocessing.MakeValueArray(
                    dynamicMosaicOutput.OutputPath, matchingMethod, lasFolder, "point_cloud", 0);
                var gpTool = new GPToolInfo(StartingMessage, "management.GeneratePointCloud",
                    ProjectWorkflowCategory.Processing, gpParams, GPExecuteToolFlags.RefreshProjectItems);
                var result = await QueuedTask.Run(() => lgp.ExecuteGPToolAsync(gpTool));
                // A null result counts as a failure, the same as Success being false.
                if (result?.Success != true)
                {
                    if (result?.Errors != null)
                    {
                        foreach (var error in result.Errors)
                        {
                            if (error is IGPMessage msg)
                            {
                                var code = msg.ErrorCode;
                                response.AddError(msg.Text);
                            }
                        }
                        // If none of the reported errors was an IGPMessage, a generic failure
                        // message is added so the response still reads as failed.
                        if (!response.IsError)
                        {
                            response.AddError(Properties.OMProcessingTasks.GeneratePointCloudFailed);
                        }
                    }
                }
                else
                {
                    await HandleCloudCreatedAsync(response, project, processorState, lasFolder);
                }

                lasFolder = null;
            }

            return response;
        }

        /// <summary>
        /// Virtual so derived tasks can change how the folder becomes an output. The output's
        /// source path is the LAS folder, and every file in it is attached as an auxiliary file.
        /// Any existing output of the same type is replaced. If the product type is not enabled,
        /// nothing is added.
        /// </summary>
        protected virtual async Task HandleCloudCreatedAsync(OMProcessingTaskResponse response, IOMDroneProject project, IProcessorState processorState, string lasFolder)
        {
            if (project.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == PointCloudProduct) is OutputProductInfo)
            {
                var pointCloudOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(PointCloudProduct);
                pointCloudOutput.SourceProductPath = lasFolder;

                OMTaskUtils.Instance.AddFilesInFolderToSourceAuxProductOutput(pointCloudOutput, lasFolder);

                var added = await OutputProductUtils.Instance.AddOutputAsync(response, project, pointCloudOutput, removeExisting:true);
                if (!added)
                {
                    response.AddError(Properties.OMProcessingTasks.GeneratePointCloudFailed);
                }
            }
        }

        public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
        {
            // Null options yield null parameters, and ExecuteAsync then falls back to the default
            // matching method.
            return options?.GenerateLasPointCloudParameters;
        }

        # endregion
        # region Implementation of IHasRequiredTasks

        protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning => _requiredTypesForRunning;

        public IReadOnlyList<OMProcessingTaskId> RequiredTasksForRunning => _requiredTasksForRunning;

        # endregion

        /// <summary>
        /// Fixed position of this task among the 2D product steps.
        /// </summary>
        public int Product2DStepOrder => 1;
    }
}
