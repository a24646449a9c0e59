using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Services;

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
            var dependencyMap = GenerateDependencyMap(project);
            if (dependencyMap.MissingDependencies.Any())
            {
                response.AddError(OMProcessingTasks.TaskIsMissingRequiredInputs);
                response.AddError(string.Join(",", dependencyMap.MissingDependencies));
                return response;
            }

            try
            {
                await Drone2MapProcessingService.Instance.BuildStereoModelAsync(dependencyMap.GetOutput(ProjectProductTypeEnum.OMWorkspaceMosaicDataset),
                    procParams as BuildStereoModelParameters ?? new BuildStereoModelParameters());
            }
            catch (Exception e)
            {
                response.AddError(FailedMessage);
                Drone2MapLogger.Error(e, nameof(BuildStereoModelTask), nameof(ExecuteAsync), ServiceContracts.ApplicationLoggerType.Main);
            }
            return response;
        }
    }
}
