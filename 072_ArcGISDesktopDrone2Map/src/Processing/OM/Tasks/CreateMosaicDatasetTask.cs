/*
 * Creates the workspace mosaic dataset output for an ortho mapping project and decides whether
 * that step has to run again. ExecuteAsync asks the workspace engine for a mosaic dataset output,
 * sets the project's band count on it, and registers it through OutputProductUtils on the
 * QueuedTask thread, adding an error when registration fails. MustRunAsync reruns the step unless
 * the project already records it and the mosaic dataset still exists at its stored path.
 * ClearStates and RemoveOutputs list the task states and output types that depend on this step.
 */
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using System.Collections.Concurrent;
using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Project.Options;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Drone2Map.Project;
using System.Linq;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    internal class CreateMosaicDatasetTask : OMProcessingTask, IOMAdjustImagesProcessingTask, IClearProcessingStatesOnChangesMadeTask, IRemoveOutputsBeforeRunTask, IDetectControlOnlyTask
    {
        public int AdjustImagesStepOrder => OMTaskUtils.Instance.GetAdjustImagesPosition(this);

        public override OMProcessingTaskId TaskId => OMProcessingTaskId.CreateMosaicDataset;

        public override OMProductStepEnum ProductStep => OMProductStepEnum.NonProduct;

        protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters procParams,
                                               IOMDroneProject project, IProcessorState processorState, string processingId, CancellationToken token)
        {
            OMProcessingTaskResponse result = new OMProcessingTaskResponse(OMTaskUtils.Instance.GetProcessingStepFromTask(this), ProductStep, TaskId);
            // With a null project the response is returned with no error and no output.
            if (project != null)
            {
                ProjectOutput output = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.OMWorkspaceMosaicDataset);
                // If the engine returns any other output type, nothing is added and no error is
                // recorded.
                if (output is OMWorkspaceMosaicDatasetOutput omMdOutput)
                {
                    // The band count is set before the output is added, so AddOutputAsync already
                    // receives it.
                    omMdOutput.CreationBandCount = ProjectCamerasUtils.Instance.GetProjectBandCount(project);
                    // AddOutputAsync is awaited inside QueuedTask.Run so that it runs on the
                    // ArcGIS Pro worker thread, and its boolean result is passed back out.
                    var success = await QueuedTask.Run(async () =>
                    {
                        return await OutputProductUtils.Instance.AddOutputAsync(result, project, omMdOutput);
                    });
                    if (!success)
                    {
                        result.AddError(OMProcessingTasks.CouldNotCreateMosaicDataset);
                    }
                }
            }
            return result;
        }

        //These are tasks that share significant facets of their products such that a change in one
        //requires protool state updates on the dependent task.
        private static readonly List<OMProcessingTaskId> _clearStatesOnChangesMade = new(8)
        {
            OMProcessingTaskId.AddRasters,
            OMProcessingTaskId.RemoveRasters,
            OMProcessingTaskId.CalculateStatistics,
            OMProcessingTaskId.EstimateCameraModel,
            OMProcessingTaskId.RefineCameraModel,
            OMProcessingTaskId.ComputeBlockAdjustment,
            OMProcessingTaskId.ApplyBlockAdjustment,
            OMProcessingTaskId.BuildStereoModel
        };
        /// <summary>
        /// The list is static, so every instance exposes the same eight task ids through a
        /// read-only view.
        /// </summary>
        public IReadOnlyList<OMProcessingTaskId> ClearStates => _clearStatesOnChangesMade;

        public override string StartingMessage => OMProcessingTasks.CreatingMosaicDataset;

        public override string FailedMessage => OMProcessingTasks.CreateMosaicDatasetFailed;

        public override string CompletedMessage => OMProcessingTasks.CreatedMosaicDataset;

        /// <summary>
        /// A failure of this task is marked as fatal, unlike the filter task.
        /// </summary>
        public override bool FatalOnFail => true;

        private List<ProjectProductTypeEnum> _removeOutputs;
        public IReadOnlyList<ProjectProductTypeEnum> RemoveOutputs
        {
            get
            {
                // The list is built on first access only and then reused. It holds the mosaic
                // dataset type first, followed by the three OMTaskUtils groups in order, and
                // duplicates are not removed.
                _removeOutputs ??= new List<ProjectProductTypeEnum>()
                    {
                        ProjectProductTypeEnum.OMWorkspaceMosaicDataset
                    }.Concat(OMTaskUtils.Instance.MosaicDatasetCloudProducts)
                     .Concat(OMTaskUtils.Instance.ComputeCameraModelProducts)
                     .Concat(OMTaskUtils.Instance.DenseProducts).ToList();
                return _removeOutputs;
            }
        }

        public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
        {
            // Null options yield null parameters.
            return options?.CreateMosaicDatasetParameters;
        }

        public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
        {
            // Existence is checked only for a project that is not an OM project, or one whose
            // processing state already records this task. For example, an OM project with no
            // recorded run returns true at once. A recorded run with a blank output path also
            // returns true. A recorded run whose dataset exists returns false, and one whose
            // dataset is missing returns true.
            if (project is not IOMDroneProject omProject ||
                omProject.ProcessingState.Any(x => x.ProcessedTaskId == OMProcessingTaskId.CreateMosaicDataset))
            {
                var mdOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset);
                if (!string.IsNullOrWhiteSpace(mdOutput?.OutputPath))
                {
                    return QueuedTask.Run(async () =>
                    {
                        return !await DatasetUtils.Instance.MosaicDatasetExistsAsync(mdOutput.OutputPath);
                    });
                }
            }
            return Task.FromResult(true);
        }
    }
}
