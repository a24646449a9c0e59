using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// First step in the camera model estimation process - estimate initial camera model
    /// </summary>
    internal class EstimateCameraModelTask : ComputeCameraModelTask, IDetectControlOnlyTask
    {
        /// <summary>
        /// Downstream task states that are cleared when this step reports changes made, since their
        /// results depend on the camera model produced here.
        /// </summary>
        private static readonly List<OMProcessingTaskId> _clearStatesOnChangesMade = new()
        {
            OMProcessingTaskId.RefineCameraModel,
            OMProcessingTaskId.BuildStereoModel,
            OMProcessingTaskId.SparsePointCloudFromDynamicMosaic
        };

        public override OMProcessingTaskId TaskId
        {
            get { return OMProcessingTaskId.EstimateCameraModel; }
        }

        public override OMProductStepEnum ProductStep
        {
            get { return OMProductStepEnum.NonProduct; }
        }

        public override int AdjustImagesStepOrder
        {
            get
            {
                return OMTaskUtils.Instance.GetAdjustImagesPosition(this);
            }
        }

        public override IReadOnlyList<OMProcessingTaskId> ClearStates
        {
            get { return _clearStatesOnChangesMade; }
        }

        /// <summary>
        /// Runs the shared camera-model tool, then on success registers the block adjustment tasks
        /// as processed so the project state and response both list them.
        /// </summary>
        protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters procParams, IOMDroneProject project, IProcessorState processorState, string processingId, CancellationToken token)
        {
            var response = await base.ExecuteAsync(procParams, project, processorState, processingId, token);
            // 2.3 removes the computing of block adjustments from the ComputeCameraModel task.
            // The block adjustment is now done in the ComputeBlockAdjustment task.
            // However, in order to preserve 2.2 compatibility, we need to make sure that the block adjustment
            // tasks are added to the project processing state and are also part of the response.

            if (!response.IsError)
            {
                project.AddToProcessingState(OMProcessingTaskId.ComputeBlockAdjustment);
                project.AddToProcessingState(OMProcessingTaskId.ApplyBlockAdjustment);
                response.AddPerformedTask(OMProcessingTaskId.ComputeBlockAdjustment);
                response.AddPerformedTask(OMProcessingTaskId.ApplyBlockAdjustment);
                // The project file is saved right after the state changes so that later writes to
                // the project object cannot drop them.
                project.SaveProjectFile(); // save to avoid lost updates on project object
            }
            return response;
        }

        /// <summary>
        /// Runs only when the base check passes and no RefineCameraModel entry exists in the
        /// processing state. An empty state passes the All check, and a project that is not an
        /// IOMDroneProject never runs.
        /// </summary>
        public override async Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
        {
            if (await base.MustRunAsync(project, processor))
            {
                if (project is IOMDroneProject omProject)
                {
                    return omProject.ProcessingState.All(x => x.ProcessedTaskId != OMProcessingTaskId.RefineCameraModel);
                }
            }
            return false;
        }

        public override bool IsRefine(IOMDroneProject project)
        {
            // Returns false so the tool is called with NO_REFINE for this task.
            return false; // estimate always needs to be performed
        }

        public override bool IsEstimate(IOMDroneProject project)
        {
            return true;
        }

        /// <summary>
        /// A failure here stops further processing.
        /// </summary>
        public override bool FatalOnFail => true;
    }
}
