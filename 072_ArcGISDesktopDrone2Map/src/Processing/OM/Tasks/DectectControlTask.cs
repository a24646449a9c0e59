using ArcGIS.Desktop.Drone2Map.ControlPoints.Utils;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Image;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// Optional step: it is ignored when it cannot run, it is kept out of the project history, and
    /// it needs an Advanced license.
    /// </summary>
    internal class DectectControlTask : OMProcessingTask, IOMAdjustImagesProcessingTask, ISilentProcessingTask, IOMDoNotAddToProjectProcessingHistoryTask, IDetectControlOnlyTask
        , IOMIgnoreIfCannotRunTask, ILicensedTask
    {
        /// <summary>
        /// Kept as a field so the count from the last run stays readable after ExecuteAsync
        /// returns.
        /// </summary>
        private int nDetected;

        public int AdjustImagesStepOrder => OMTaskUtils.Instance.GetAdjustImagesPosition(this);

        protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters parms,
                                                          IOMDroneProject project, IProcessorState processorState, string processingId, CancellationToken token)
        {
            // Initialize response with task metadata (e.g., StepOrder, ProductStep, TaskId) so TaskCompleted event handlers
            // can infer context without having to key off a task type inside the handler.
            OMProcessingTaskResponse result = new OMProcessingTaskResponse(OMTaskUtils.Instance.GetProcessingStepFromTask(this), ProductStep, TaskId);
            if (project != null)
            {
                ProjectOutput output = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.DetectedControl);
                if (output is DetectedControlOutput detectedCtlOutput)
                {
                    // The cast yields null when the supplied parameters are not
                    // DetectControlParameters.
                    detectedCtlOutput.Parameters = parms as DetectControlParameters;
                    var success = await OutputProductUtils.Instance.AddOutputAsync(result, project, detectedCtlOutput);
                    if (!success)
                    {
                        result.AddError(OMProcessingTasks.CouldNotDetectContol);
                    }

                    //we want the output loaded now, so import the image links.
                    await QueuedTask.Run(async () =>
                    {
                        // Links are imported into the module's current project, not the project
                        // passed in, so the two are assumed to be the same.
                        nDetected = await ControlPointFromGdbService.Instance.ImportDetectedImageLinksAsync(detectedCtlOutput.OutputPath,
                                    Drone2MapModule.Instance.D2MService.CurrentD2MProject);

                        //we can write a log message about how many image links found.
                        var msg = String.Format(ProcessingStrings.ImageLinksDetected, nDetected > 0 ? nDetected : Properties.Strings.No);
                        // Detected control is estimated after the links are imported, because the
                        // estimate works from those links.
                        await ControlPointService.EstimateDetectedControlAsync(project);

                        DroneProjectMessagingEvent.Publish(
                            new DroneProcessingStatusUpdateEventArgs(msg,
                            MessagingIconTypeEnum.Tool, ProjectWorkflowCategory.Processing, Logging.MessageType.Info, true));
                    });
                }
            }
            return result;
        }

        public override OMProcessingTaskId TaskId => OMProcessingTaskId.DetectControl;

        public override OMProductStepEnum ProductStep => OMProductStepEnum.NonProduct;

        public override string StartingMessage => OMProcessingTasks.DetectingControl;

        public override string FailedMessage => OMProcessingTasks.DetectControlFailed;

        public override string CompletedMessage => OMProcessingTasks.DetectedControl;

        public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
        {
            // No null check here, unlike the other tasks, so options must not be null.
            return options.DetectControlParameters;
        }

        /// <summary>
        /// The processing script detect control requires the deep learning framework
        /// </summary>
        /// <param name="project"></param>
        /// <param name="processorState"></param>
        /// <returns></returns>
        public override Task<bool> CanRunAsync(IDroneProject project, IProcessorState processorState)
        {
            if (!ApplicationUtils.IsDeepLearningInstalled)
                return Task.FromResult(false);

            return base.CanRunAsync(project, processorState);
        }

        //if the project has gcps then we can expect to run detect control.
        //Note that we can't know yet at this point, if the gcps were created from detect control or were manually
        // added.  
        public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
        {
            // It runs only when there are GCPs or check points and none of them are linked yet;
            // for example, 3 unlinked GCPs give true, and any linked GCP gives false.
            return Task.FromResult((project.ControlPointCollection.HasGCPs || project.ControlPointCollection.HasCheckPoints)
                && (!project.ControlPointCollection.HasLinkedGCPs &&
                !project.ControlPointCollection.HasLinkedCheckPoints));
        }

        public IReadOnlyList<Drone2MapLicenseLevelEnum> SupportedLicenseLevels { get; } = new[] { Drone2MapLicenseLevelEnum.Advanced };
    }
}
