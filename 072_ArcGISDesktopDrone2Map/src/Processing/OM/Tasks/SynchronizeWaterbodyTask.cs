/*
 * Rebuilds the SURE waterbody input from the project's waterbody output, or clears it when there
 * is nothing usable to apply. MustRunAsync and CanRunAsync decide whether to run from the
 * RequiresSync property, the output's features and the surface reconstruction folders.
 * ExecuteAsync moves the work onto QueuedTask, where ExecuteAsyncInternal deletes the old
 * Inputs/WB folder, generates a temporary shapefile, clips it to the AOI when one exists, projects
 * it into the project spatial reference and hands the result to the processing service.
 * OnTaskRunSuccessfully then removes RequiresSync and saves the project, so later decisions fall
 * back to the folder and feature checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Extensions;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Drone2Map.Services.SURE;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// Synchronizes waterbody data from the source project waterbody file to the processed project.
    /// </summary>
    internal class SynchronizeWaterbodyTask : OMProcessingTaskWithOutputDependencies, ISilentProcessingTask, IOMIgnoreIfCannotRunTask, ISurfaceReconProjectFolderTask, IOMAnalysisProcessingTask
    {
        public override OMProcessingTaskId TaskId => OMProcessingTaskId.SynchronizeWaterbody;

        /// <summary>
        /// Computed by OMTaskUtils from this instance on every read rather than stored.
        /// </summary>
        public int AnalysisStepOrder => OMTaskUtils.Instance.GetAnalysisProcessingPosition(this);

        public override OMProductStepEnum ProductStep => OMProductStepEnum.NonProduct;

        /// <summary>
        /// Returns before the base handling when either argument is null, so in that case
        /// RequiresSync stays set and the project is not saved.
        /// </summary>
        protected override async Task OnTaskRunSuccessfully(IOMDroneProject project, IOrthoMappingProcessingParameters parm, OMProcessingTaskResponse response, CancellationToken token)
        {
            if (project == null || response == null)
            {
                return;
            }

            await base.OnTaskRunSuccessfully(project, parm, response, token);

            // Remove the RequiresSync flag after successful synchronization
            var waterbodyOutput = project.ProjectOutputs?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Waterbody);
            waterbodyOutput?.RemoveProperty("RequiresSync");

            project?.Save(SaveDroneProjectFlags.None);
        }

        /// <summary>
        /// Runs synchronously and returns an already completed task. A failure from
        /// ApplySUREWaterbody is logged and swallowed, so the caller still reports changes made.
        /// </summary>
        private Task SetWaterbodyShapefileAsync(IOMDroneProject project, string waterbodyShpFolder)
        {
            if (project == null || !Directory.Exists(waterbodyShpFolder))
            {
                return Task.CompletedTask;
            }

            try
            {
                Drone2MapProcessingService.Instance.ApplySUREWaterbody(project, waterbodyShpFolder);
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, "SynchronizeWaterbodyTask", "SetWaterbodyShapefileAsync");
            }

            return Task.CompletedTask;
        }

        protected override Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters parms, IOMDroneProject project, IProcessorState processorState, string processingId, CancellationToken token)
        {
            // The whole execution runs inside QueuedTask.Run, the ArcGIS Pro worker thread used
            // for geometry and dataset work.
            return QueuedTask.Run(() => ExecuteAsyncInternal(parms, project, processorState, processingId, token));
        }


        private async Task<OMProcessingTaskResponse> ExecuteAsyncInternal(IOrthoMappingProcessingParameters parms, IOMDroneProject project, IProcessorState processorState, string processingId, CancellationToken token)
        {
            var response = new OMProcessingTaskResponse(OMTaskUtils.Instance.GetProcessingStepFromTask(this), ProductStep, TaskId);
            // Only the concrete OMDroneProject type is accepted; any other project gets an error
            // response and nothing on disk is touched.
            if (!(project is OMDroneProject omProject))
            {
                response.AddError(OMProcessingTasks.InvalidParametersSentToTask);
                return response;
            }


            string outputPath = project.SurfaceReconProjectDirectory;
            var waterbodyOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Waterbody) as WaterbodyOutput;
            FileUtils.Instance.EnsureDirectoryExists(outputPath);

            // Delete existing Inputs/WB folder
            string wbFolder = Path.Combine(outputPath, "Inputs", "WB");
            // The previous waterbody input is removed first, so even when no features follow, the
            // SURE project is left without the old WB folder. A failed delete is logged and
            // execution continues.
            if (Directory.Exists(wbFolder))
            {
                try
                {
                    Directory.Delete(wbFolder, true);
                    response.SetChangesMade(true);
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, "SynchronizeWaterbodyTask", "ExecuteAsync");
                }
            }

            string wbShape = waterbodyOutput?.OutputPath;

            bool hasWaterbodyFeature = await DatasetUtils.Instance.FeaturesExistAsync(wbShape);
            // With no waterbody features the task stops here, after the old folder has already
            // been deleted.
            if (!hasWaterbodyFeature)
            {
                return response;
            }

            SpatialReference projectSpatialReference = project.ProjectSpatialReference;

            // The temporary shapefile is generated in this spatial reference and is only later
            // projected into the project spatial reference.
            SpatialReference wgs84_HAE = SpatialReferenceBuilder.CreateSpatialReference(
                    SpatialReferences.WGS84.Wkid,    
                    3855);

            string tmpWaterbodyShp = await WaterBodyService.Instance.GenerateWaterbodyFeatureShpAsync(project, wgs84_HAE);

            // Two separate empty temp folders are used, so the clipped shapefile and the final
            // projected shapefile never overwrite each other, and the final folder can be handed
            // to the service as a whole.
            string allWaterbodyShpOutput = Drone2MapModule.Instance.GetEmptyTempDirectory(true);
            string finalWbDirectory = Drone2MapModule.Instance.GetEmptyTempDirectory(true);
            string tmp2WbShape = Path.Combine(allWaterbodyShpOutput, "wb.shp");
            string finalWbShp = Path.Combine(finalWbDirectory, "final_wb.shp");

            if (OMTaskUtils.Instance.HasSurfaceReconAOIShp(project))
            {
                // Clip the waterbody feature to the project AOI if one exists
                await OMTaskUtils.Instance.ClipToSurfaceReconAOIAsync(project, tmpWaterbodyShp, tmp2WbShape, project.ProjectSpatialReference);
            }

            // When there is no AOI, or clipping wrote no file, the unclipped temporary shapefile
            // is used instead.
            if (!File.Exists(tmp2WbShape))
            {
                tmp2WbShape = tmpWaterbodyShp;
            }

            if (File.Exists(tmp2WbShape))
            {
                await OMTaskUtils.Instance.ProjectPreprocessingSourceWithTransformationAsync(project, tmp2WbShape, finalWbShp, project.ProjectSpatialReference);
            }

            bool hasTmpWbFeats = await DatasetUtils.Instance.FeaturesExistAsync(finalWbShp);
            // If projection produced no file or no features, the SURE waterbody is cleared instead
            // of applied. Both branches count as a change and clear the temp files.
            if (File.Exists(finalWbShp) && hasTmpWbFeats)
            {
                await SetWaterbodyShapefileAsync(project, finalWbDirectory);
                response.SetChangesMade(true);
            }
            else
            {
                Drone2MapProcessingService.Instance.ClearSUREWaterbody(project);
                response.SetChangesMade(true);
                Drone2MapModule.Instance.ClearTempFiles();
                return response;
            }

            Drone2MapModule.Instance.ClearTempFiles();

            return response;
        }

        /// <summary>
        /// Returned through RequiredTypesForRunning for the base class's checks.
        /// </summary>
        private static readonly List<ProjectProductTypeEnum> _requiredTypesForRunning
            = new List<ProjectProductTypeEnum>() { ProjectProductTypeEnum.Waterbody };

        public override string StartingMessage => OMProcessingTasks.SynchronizingWaterbody;

        public override string FailedMessage => OMProcessingTasks.SynchronizeWaterbodyFailed;

        public override string CompletedMessage => OMProcessingTasks.SynchronizedWaterbody;

        public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
        {
            // The task takes no parameters from the options; ExecuteAsyncInternal does not read
            // the parameters it receives.
            return null;
        }

        protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning => _requiredTypesForRunning;

        public override Task<bool> CanRunAsync(IDroneProject project, IProcessorState processorState)
        {
            if (project?.ProjectOutputs == null)
            {
                return Task.FromResult(false);
            }

            if (!Drone2MapModule.Instance.WorkspaceEngineInterface.IsProjectSUREProcessing(project))
            {
                return Task.FromResult(false);
            }

            var waterbodyOutput = project.ProjectOutputs.FirstOrDefault(X => X.Type == ProjectProductTypeEnum.Waterbody);

            // A blank path permits a run only when there is no waterbody output at all yet an
            // Inputs/WB folder exists, which lets ExecuteAsyncInternal delete that folder. A
            // waterbody output with a blank path never runs.
            if (string.IsNullOrWhiteSpace(waterbodyOutput?.OutputPath))
            {
                if (waterbodyOutput == null)
                {
                    if (Directory.Exists(Path.Combine((project as IOMDroneProject).SurfaceReconProjectDirectory, "Inputs", "WB")))
                    {
                        return Task.FromResult(true);
                    }
                }

                return Task.FromResult(false);
            }
            // With a usable path the decision passes to the base check.
            return base.CanRunAsync(project, processorState); ;
        }

        public async override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
        {
            if (project != null)
            {
                if (!Drone2MapModule.Instance.WorkspaceEngineInterface.IsProjectSUREProcessing(project))
                    return false;

                // The surface reconstruction folder is found by creating a new output of that type
                // and asking the project for its product path.
                ProjectOutput surfaceReconOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.OMSurfaceReconstruction);
                string srProjectDir = project.GetOutputProductPath(surfaceReconOutput);

                var waterbodyOutput = project.ProjectOutputs?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Waterbody);

                // If the RequiresSync property is set, its value decides
                if (waterbodyOutput?.Properties != null &&
                    waterbodyOutput.Properties.TryGetValue("RequiresSync", out var requiresSyncValue))
                {
                    // Only a boxed boolean true counts; a stored value such as the string "true"
                    // yields false. When the property is present, its value overrides every check
                    // below.
                    return requiresSyncValue is true;
                }

                // The feature check runs on QueuedTask and is skipped when there is no waterbody
                // output.
                bool hasWaterbodyOutputFeatures = waterbodyOutput != null &&
                    await QueuedTask.Run(() => DatasetUtils.Instance.FeaturesExistAsync(waterbodyOutput.OutputPath));

                // Runs when features exist but the surface reconstruction folder does not, or when
                // the folder exists with no waterbody output left; any other combination returns
                // false.
                if (hasWaterbodyOutputFeatures && !Directory.Exists(srProjectDir))
                    return true;

                if (waterbodyOutput == null && Directory.Exists(srProjectDir))
                    return true;
            }
            return false;
        }
    }
}
