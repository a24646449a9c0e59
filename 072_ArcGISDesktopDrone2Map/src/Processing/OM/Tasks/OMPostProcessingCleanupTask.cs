/*
 * Finalizes a processing run: it tidies the surface reconstruction output, clears temporary files
 * and decides whether reports should be refreshed. ExecuteAsync records in _shouldUpdateReport
 * whether any processed output has a type from the report-trigger list. It then removes the
 * reconstruction output when its folder is gone, or clears all reconstructions under a developer
 * registry switch. The report callbacks are read after that, so ShouldUpdateHTMLReportAsync
 * reflects the latest ExecuteAsync call on this instance. HTML report generation is never
 * requested, and PDF generation follows whether the project enables the AdjustmentReportPDF
 * product.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Product.Service;
using ArcGIS.Desktop.Drone2Map.Reality;
using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    internal class OMPostProcessingCleanupTask : OMProcessingTask, ISilentProcessingTask, IOMProcessingTask,
        IDrone2MapProcessingTask, IOMDoNotAddToProjectProcessingHistoryTask, ITriggerReportGenerationTask,
        IDetectControlOnlyTask, IOMFinalizationProcessingTask
    {
        /// <summary>
        /// Position among the finalization tasks, looked up through OMTaskUtils for this task.
        /// </summary>
        public int FinalizationStepOrder =>
            OMTaskUtils.Instance.GetFinalizationProcessingPosition(this);

        /// <summary>
        /// Starts true and changes only when ExecuteAsync gets post-processing parameters with
        /// responses; otherwise the previous run's value, or true, stays in place.
        /// </summary>
        private bool _shouldUpdateReport = true;
        protected override async Task<OMProcessingTaskResponse> ExecuteAsync(
            IOrthoMappingProcessingParameters parms,
            IOMDroneProject project,
            IProcessorState processorState,
            string processingId,
            CancellationToken token)
        {
            var response = new OMProcessingTaskResponse(
                OMTaskUtils.Instance.GetProcessingStepFromTask(this),
                ProductStep,
                TaskId);

            if (project == null)
            {
                return response;
            }

            // Example: responses whose outputs include Dsm give true even if other types are not
            // listed; an empty response list gives false, because Any over no items is false.
            if (parms is OMPostProcessingParameters pp && pp.ProcessingResponses != null)
            {
                var outputTypes = pp.ProcessingResponses.SelectMany(x => x.Outputs.Select(y => y.Type));
                _shouldUpdateReport = outputTypes.Any(x => _outputsThatTriggerReportUpdate.Contains(x));
            }

            // Takes the first OMSurfaceReconstruction output; the as-cast yields null if that
            // output is not an OMSurfaceReconstructionOutput.
            OMSurfaceReconstructionOutput reconOutput =
                project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMSurfaceReconstruction) as
                    OMSurfaceReconstructionOutput;

            if (reconOutput != null)
            {
                // A recorded reconstruction whose folder no longer exists is removed from the
                // project's outputs.
                if (!Directory.Exists(reconOutput.OutputPath))
                {
                    await project.RemoveOutputAsync(reconOutput, true);
                    reconOutput = null;
                }
                else
                {
                    // Developer registry switch, off by default; when on, every reconstruction is
                    // removed even though the folder is still there.
                    if (D2MRegistryUtils.GetDevBoolValue("ClearReconstructionsAfterProcess", false))
                    {
                        RealityUtils.Instance.RemoveAllReconstructions(project);
                    }
                }
            }

            // Runs for every non-null project, whichever reconstruction branch was taken.
            Drone2MapModule.Instance.ClearTempFiles();

            return response;
        }

        /// <summary>
        /// Output types whose presence in a run's responses marks the HTML report for update;
        /// List.Contains scans it once per output.
        /// </summary>
        private static readonly List<ProjectProductTypeEnum> _outputsThatTriggerReportUpdate = new()
        {
            ProjectProductTypeEnum.Orthomosaic,
            ProjectProductTypeEnum.SUREOrthoTileMosaicDataset,
            ProjectProductTypeEnum.Dsm,
            ProjectProductTypeEnum.Dtm,
            ProjectProductTypeEnum.LasPointCloud,
            ProjectProductTypeEnum.SlpkPointCloud,
            ProjectProductTypeEnum.SlpkMesh3D,
            ProjectProductTypeEnum.SlpkMeshDSM,
            ProjectProductTypeEnum.ThreeDTilesMesh,
            ProjectProductTypeEnum.ThreeDTilesMeshDSM,
            ProjectProductTypeEnum.OBJMesh3D,
            ProjectProductTypeEnum.OBJMeshDSM,
            ProjectProductTypeEnum.OSGBMesh3D,
            ProjectProductTypeEnum.OSGBMeshDSM,
            ProjectProductTypeEnum.DSMPointCloud,
            ProjectProductTypeEnum.SlpkDSMPointCloud,
            ProjectProductTypeEnum.ThreeDTiles3DGaussianSplats
        };

        public override OMProcessingTaskId TaskId
        {
            get { return OMProcessingTaskId.PostProcessingCleanup; }
        }

        /// <summary>
        /// The step represented by the derived product type.
        /// </summary>
        public override OMProductStepEnum ProductStep
        {
            get => OMProductStepEnum.NonProduct;
        }

        /// <summary>
        /// The message to show when this task is started.
        /// </summary>
        public override string StartingMessage =>
            Properties.OMProcessingTasks.FinalizeProcessing;

        /// <summary>
        /// The message to show when this task fails.
        /// </summary>
        public override string FailedMessage =>
            string.Empty;

        /// <summary>
        /// The message to show when this task is completed.
        /// </summary>
        public override string CompletedMessage =>
            Properties.OMProcessingTasks.FinalizedProcessing;

        /// <summary>
        /// Generate parameters for this task to execute. These parameters are used when Executed.
        /// </summary>
        /// <param name="options">Options passed from the controller from project and UI.</param>
        /// <returns>Parameters object or null</returns>
        public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
        {
            // A fresh parameter object; ExecuteAsync recomputes the report flag only when its
            // ProcessingResponses is non-null.
            return new OMPostProcessingParameters();
        }

        /// <summary>
        /// This method should check the project to determine if this task must run - even if it has been completed previously.
        /// </summary>
        public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
        {
            return Task.FromResult(true);
        }

        public Task<bool> ShouldGenerateHTMLReportAsync(IDroneProject project, OMProcessingTaskResponse response)
        {
            // HTML report generation is never requested by this task.
            return Task.FromResult(result: false);
        }

        public Task<bool> ShouldUpdateHTMLReportAsync(IDroneProject project, OMProcessingTaskResponse response)
        {
            // Set by ExecuteAsync, so a call made before it returns the earlier value.
            return Task.FromResult(_shouldUpdateReport);
        }

        public Task<bool> ShouldGeneratePDFReportAsync(IDroneProject project, OMProcessingTaskResponse response)
        {
            // A null project turns the comparison into null == true, which gives false.
            return Task.FromResult(project?.EnabledOutputProductTypes.Any(x =>
                x.Type == ProjectProductTypeEnum.AdjustmentReportPDF) == true);
        }
        
        public int PostProcessingStepOrder => 2;
    }
}
