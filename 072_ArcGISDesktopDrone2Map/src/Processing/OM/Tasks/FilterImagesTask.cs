/*
 * Applies an oblique image filter to a project once its mosaic dataset and solution table exist,
 * and decides when adjustment reports are produced. ExecuteAsync checks the dependency map, stops
 * with errors that name any missing inputs, and otherwise runs ObliqueImageFilter and saves it to
 * the project. It reports changes made only when at least one image was filtered, and ClearStates
 * names the two block adjustment tasks whose states depend on that. MustRunAsync never asks for a
 * run. CanRunAsync requires the base checks plus both output types.
 */
using ArcGIS.Desktop.Drone2Map.Image.Filter;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    internal class FilterImagesTask : OMProcessingTaskWithOutputDependencies, ISilentProcessingTask, IOMAdjustImagesProcessingTask, IClearProcessingStatesOnChangesMadeTask
    , ITriggerReportGenerationTask
    {
        public int AdjustImagesStepOrder => OMTaskUtils.Instance.GetAdjustImagesPosition(this);
        public override OMProcessingTaskId TaskId => OMProcessingTaskId.FilterImages;
        public override OMProductStepEnum ProductStep => OMProductStepEnum.NonProduct;

        protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters parms,
                                                                                IOMDroneProject project, IProcessorState processorState, string processingId, CancellationToken token)
        {
            OMProcessingTaskResponse result = new OMProcessingTaskResponse(OMTaskUtils.Instance.GetProcessingStepFromTask(this), ProductStep, TaskId);
            var dependencyMap = GenerateDependencyMap(project);
            // When inputs are missing, two errors are added: the fixed message, then the missing
            // dependencies joined with commas. The filter is not run in that case.
            if (dependencyMap.MissingDependencies.Any())
            {
                result.AddError(OMProcessingTasks.TaskIsMissingRequiredInputs);
                result.AddError(string.Join(",", dependencyMap.MissingDependencies));
                return result;
            }
            ObliqueImageFilter imageFilter = new ObliqueImageFilter(10);
            var ok = await imageFilter.ApplyAsync(project);
            // If ApplyAsync returns false, nothing is saved, no error is added and no change is
            // reported.
            if (ok)
            {
                // The filter is saved even when it filtered nothing, but changes are flagged only
                // when FilteredImages has at least one entry.
                var filterHasFilteredImages = imageFilter.FilteredImages.Any();
                imageFilter.Save(project);
                result.SetChangesMade(filterHasFilteredImages);
            }
            return result;
        }

        public override string StartingMessage => OMProcessingTasks.ApplylingImageFilters;

        public override string FailedMessage => OMProcessingTasks.ApplyImageFiltersFailed;

        public override string CompletedMessage => OMProcessingTasks.ImageFiltersApplied;

        /// <summary>
        /// A failure here is not fatal, in contrast to CreateMosaicDatasetTask.
        /// </summary>
        public override bool FatalOnFail => false;

        //These are tasks that share significant facets of their products such that a change in one
        //requires protool state updates on the dependent task.
        private static readonly List<OMProcessingTaskId> _clearStatesOnChangesMade = new(2) {
           OMProcessingTaskId.ComputeBlockAdjustment,
           OMProcessingTaskId.ApplyBlockAdjustment
        };
        /// <summary>
        /// This list is static and shared by every instance.
        /// </summary>
        public IReadOnlyList<OMProcessingTaskId> ClearStates => _clearStatesOnChangesMade;

        public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
        {
            // The task takes no parameters from the processing options.
            return null;
        }

        private static readonly List<ProjectProductTypeEnum> _requiredTypesForRunning = new(2) {
            ProjectProductTypeEnum.OMWorkspaceMosaicDataset,
            ProjectProductTypeEnum.SolutionTable
        };

        /// <summary>
        /// This supplies the base class with the output types that this task needs before it can
        /// run.
        /// </summary>
        protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning => _requiredTypesForRunning;

        public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
        {
            // Because this always returns false, the task is never forced to run on its own
            // account.
            return Task.FromResult(false);
        }

        /// <summary>
        /// A null project returns false before the base check is made. The output types are then
        /// checked directly against ProjectOutputs.
        /// </summary>
        public override async Task<bool> CanRunAsync(IDroneProject project, IProcessorState processorState)
        {
            if (project is null)
            {
                return false;
            }
            if (!await base.CanRunAsync(project, processorState))
            {
                return false;
            }
            var hasMD = project.ProjectOutputs.Any(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset);
            var hasOutput = project.ProjectOutputs.Any(x => x.Type == ProjectProductTypeEnum.SolutionTable);
            // Both a mosaic dataset output and a solution table output must be present, so having
            // only one of them returns false.
            return hasMD && hasOutput;
        }

        public virtual Task<bool> ShouldGenerateHTMLReportAsync(IDroneProject project, OMProcessingTaskResponse response)
        {
            // A null response counts as an error, so no HTML report is generated for it.
            if(response?.IsError ?? true)
            {
                return Task.FromResult(false);
            }
            return Task.FromResult(true);
        }

        public virtual Task<bool> ShouldUpdateHTMLReportAsync(IDroneProject project, OMProcessingTaskResponse response)
        {
            // The same rule applies here: a null or failed response gives false.
            if (response?.IsError ?? true)
            {
                return Task.FromResult(false);
            }
            return Task.FromResult(true);
        }

        public virtual Task<bool> ShouldGeneratePDFReportAsync(IDroneProject project, OMProcessingTaskResponse response)
        {
            // A null project makes pdfProduct null, so the result is false. Otherwise the result
            // is true only when the PDF adjustment report type is among the enabled output
            // products.
            var pdfProduct = project?.EnabledOutputProductTypes
                .FirstOrDefault(x => x.Type == ProjectProductTypeEnum.AdjustmentReportPDF);

            return Task.FromResult(pdfProduct != null);
        }
    }
}
