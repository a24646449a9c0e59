using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// Builds the stereo model of the adjusted mosaic dataset: the image pairs that the point clouds
    /// made from the dynamic mosaic are matched on.
    /// </summary>
    internal class BuildStereoModelTask : OMProcessingTaskWithOutputDependencies, IOMAdjustImagesProcessingTask, ICanRunStatelessProcessingTask
    {
        private static readonly List<ProjectProductTypeEnum> _requiredTypesForRunning = new()
        {
            ProjectProductTypeEnum.OMWorkspaceMosaicDataset
        };

        public override OMProcessingTaskId TaskId => OMProcessingTaskId.BuildStereoModel;
        public override OMProductStepEnum ProductStep => OMProductStepEnum.NonProduct;
        public override string StartingMessage => OMProcessingTasks.BuildingStereoModel;
        public override string FailedMessage => OMProcessingTasks.BuildStereoModelFailed;
        public override string CompletedMessage => OMProcessingTasks.BuiltStereoModel;

        public int AdjustImagesStepOrder => OMTaskUtils.Instance.GetAdjustImagesPosition(this);

        protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning => _requiredTypesForRunning;

        /// <summary>
        /// The processing options keep no stereo model settings: the parameters' own limits are used.
        /// </summary>
        public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
        {
            return new BuildStereoModelParameters();
        }

        public Task<bool> CanRunAsync(IDroneProject project) => CanRunAsync(project, EmptyProcessorState.Instance);

        protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOMDroneProject project,
            IOrthoMappingProcessingParameters procParams, string processingId, CancellationToken token)
        {
            var response = new OMProcessingTaskResponse(ProcessingStep, ProductStep, TaskId);

            // Projects without GP and logging support, or without outputs, return an empty
            // response, as the point cloud task does.
            if (project is LoggingAndGpSupport lgp && project.ProjectOutputs != null)
            {
                var depMap = GenerateDependencyMap(project);
                if (depMap.MissingDependencies.Any())
                {
                    response.AddError(OMProcessingTasks.TaskIsMissingRequiredInputs);
                    response.AddError(string.Join(",", depMap.MissingDependencies));
                    return response;
                }

                var mdOutput = depMap.GetOutput(ProjectProductTypeEnum.OMWorkspaceMosaicDataset);
                if (mdOutput == null)
                {
                    response.AddError(OMProcessingTasks.RequiredInputsAreMissingFromProject);
                    return response;
                }

                // Arguments are positional: the mosaic dataset, then the limits in the order the
                // parameters declare them (an unset MaximumADiffOp goes as an unset value).
                var stereoParams = procParams as BuildStereoModelParameters ?? new BuildStereoModelParameters();
                var gpParams = Geoprocessing.MakeValueArray(mdOutput.OutputPath,
                    stereoParams.MinimumAngle, stereoParams.MaximumAngle, stereoParams.MinimumAreaOverlap,
                    stereoParams.MaximumADiffOp, stereoParams.MaximumDiffGsd, stereoParams.MaximumOmegaPhiDifference);
                var gpTool = new GPToolInfo(StartingMessage, Constants.c_BuildStereoModel_management,
                    ProjectWorkflowCategory.Processing, gpParams, GPExecuteToolFlags.RefreshProjectItems);
                var result = await QueuedTask.Run(() => lgp.ExecuteGPToolAsync(gpTool));
                if (result?.Success != true)
                {
                    foreach (var error in result?.Errors ?? Enumerable.Empty<IGPMessage>())
                    {
                        response.AddError(error.Text);
                    }
                    // A tool that failed without error messages still fails the step.
                    if (!response.IsError)
                    {
                        response.AddError(FailedMessage);
                    }
                }
            }

            return response;
        }
    }
}
