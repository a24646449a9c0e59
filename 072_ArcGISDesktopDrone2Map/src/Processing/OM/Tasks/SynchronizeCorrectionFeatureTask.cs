using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// Task for synchronizing correction features to the SurfaceRecon folder.
    /// </summary>
    internal class SynchronizeCorrectionFeatureTask : OMProcessingTask, ISilentProcessingTask, IOMProcessingTask, IDrone2MapProcessingTask, IOMIgnoreIfCannotRunTask, ISurfaceReconProjectFolderTask, IOMAnalysisProcessingTask
    {
        internal const string RECON_CORRECTION_PATH = "ReconCorrectionPath";
        /// <summary>
        /// Task Id.
        /// </summary>
        public override OMProcessingTaskId TaskId => OMProcessingTaskId.SynchronizeCorrectionFeature;

        /// <summary>
        /// Relates the task to a product step.
        /// </summary>
        public override OMProductStepEnum ProductStep => OMProductStepEnum.NonProduct;

        /// <summary>
        /// Step order for the task. Used in final report generation to order analysis tasks.
        /// </summary>
        public int AnalysisStepOrder => OMTaskUtils.Instance.GetAnalysisProcessingPosition(this);

        protected override bool RunAsQueuedTask => true;

        /// <summary>
        /// On Success
        /// </summary>
        /// <param name="project"></param>
        /// <param name="parm"></param>
        /// <param name="response"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected override async Task OnTaskRunSuccessfully(IOMDroneProject project, IOrthoMappingProcessingParameters parm, OMProcessingTaskResponse? response, CancellationToken token)
        {
            // Without outputs or a response there is nothing to update, so the base success
            // handling and the project save are both skipped.
            if (project?.ProjectOutputs is null || response is null)
            {
                return;
            }

            await base.OnTaskRunSuccessfully(project, parm, response, token);

            // clean property so CF processing continues to run after the first pass
            project.ProjectOutputs.FirstOrDefault(x => x.Type == (project.IsCorrectionFeature2D ? ProjectProductTypeEnum.CorrectionFeature : ProjectProductTypeEnum.MultipatchCorrectionFeature))?.RemoveProperty("RequiresSync");

            (project as IDroneProject).Save();
        }

        /// <summary>
        /// Sets the correction feature attributes for SURE.
        /// Checks if correction feature shapefile exists.
        /// Identifies correct feature class as per DroneProject settings. (is2DCorrection)
        /// Applies correction features to SURE using shapefile contents.
        /// </summary>
        /// <param name="omdp"></param>
        /// <param name="correctionFeatureShpFolder"></param>
        /// <returns></returns>
        private Task SetCorrectionFeatureShapefileAsync(IOMDroneProject omdp, string correctionFeatureShpFolder)
        {
            // A missing folder silently leaves the existing SURE settings as they are.
            if (!System.IO.Directory.Exists(correctionFeatureShpFolder))
            {
                return Task.CompletedTask;
            }
            try
            {
                // Errors here are logged and passed on to the caller, since SURE keeps its previous
                // correction settings.
                ArcGIS.Desktop.Drone2Map.Services.Drone2MapProcessingService.Instance.ApplySURECorrectionFeatures(omdp, correctionFeatureShpFolder);
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error(e, nameof(SynchronizeCorrectionFeatureTask), nameof(SetCorrectionFeatureShapefileAsync), ApplicationLoggerType.Main);
                throw;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs the logic for this task.
        /// </summary>
        /// <param name="parms"></param>
        /// <param name="project"></param>
        /// <param name="processorState"></param>
        /// <param name="processingId"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters parms, IOMDroneProject project, IProcessorState processorState, string processingId, CancellationToken token)
        {
            var response = new OMProcessingTaskResponse(OMTaskUtils.Instance.GetProcessingStepFromTask(this), this.ProductStep, this.TaskId);
            var omdp = project as OMDroneProject;
            if (omdp is null)
            {
                response.AddError(OMProcessingTasks.InvalidParametersSentToTask);
                return response;
            }
            bool is2dCorrectionFeatureMode = omdp.IsCorrectionFeature2D;

            // The 2D or multipatch setting picks which output is synced. Both modes share the rest
            // of this method, but only 2D gets heights and area-of-interest clipping.
            var correctionFeatureOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == (is2dCorrectionFeatureMode ? ProjectProductTypeEnum.CorrectionFeature : ProjectProductTypeEnum.MultipatchCorrectionFeature));

            var surfaceReconFolder = project.SurfaceReconProjectDirectory;

            FileUtils.Instance.EnsureDirectoryExists(surfaceReconFolder!);

            // This is the folder provided to SURE (Inputs/CF/xxxxx.shp)
            var correctionFeaturesFolder = Drone2MapModule.Instance.GetEmptyTempDirectory(true);

            string? correctionFeaturesFc = correctionFeatureOutput?.OutputPath;

            bool featureClassHasRows = await DatasetUtils.Instance.FeaturesExistAsync(correctionFeaturesFc, "");

            // No rows, including a missing or null source path, clears the SURE correction
            // settings. The early return skips the temp copy, SetChangesMade and the temp cleanup.
            if (!featureClassHasRows)
            {
                // if there are zero features in the correction feature class, clear SURE CF attributes and exit (no other work required)
                ArcGIS.Desktop.Drone2Map.Services.Drone2MapProcessingService.Instance.ClearSURECorrectionFeatures(project);
                return response;
            }

            // Flat 2D shapes need Z values before reconstruction. Heights come from the DSM
            // sources first, then online or map elevation. The Z values are written into the
            // user's source feature class itself, before it is copied.
            if (is2dCorrectionFeatureMode)
            {
                // Populate Z
                var zSources = new List<PopulateZSource>();
                zSources.AddRange(ElevationService.DSMOnly);
                zSources.AddRange(ElevationService.OnlineElevationSourcesOrAnyMapSource);

                await ElevationService.Instance.SynchronizeZValuesInFeatureClassAsync(project, correctionFeatureOutput!.OutputPath!, zSources, String.Empty);
            }

            // The clip goes to its own temp folder, separate from the folder handed to SURE, so
            // that folder ends up holding only the final cf.shp.
            string tmpOutputFc = Path.Combine(Drone2MapModule.Instance.GetEmptyTempDirectory(true), "cf.shp");

            // Output Shapefile. 
            string correctionFeatureOutputFc = Path.Combine(correctionFeaturesFolder, "cf.shp");

            //// Transform to WGS84 before processing
            SpatialReference transformSr = SpatialReferenceBuilder.CreateSpatialReference(SpatialReferences.WGS84.Wkid, 3855);

            // Clipping applies only to 2D shapes when an area-of-interest shapefile exists.
            // Multipatch shapes, and projects without one, get a plain copy into the project
            // spatial reference.
            if (is2dCorrectionFeatureMode && OMTaskUtils.Instance.HasSurfaceReconAOIShp(project))
            {
                if (await OMTaskUtils.Instance.ClipToSurfaceReconAOIAsync(project, correctionFeaturesFc, tmpOutputFc, transformSr))
                {
                    await OMTaskUtils.Instance.ProjectPreprocessingSourceWithTransformationAsync(project, tmpOutputFc, correctionFeatureOutputFc, project.ProjectSpatialReference!);
                }
                else
                {
                    // A failed clip ends the task with an error before any SURE settings change,
                    // so corrections from the previous sync stay in place.
                    response.AddError(Strings.AnUnknownErrorOccurred);
                    return response;
                }
            }
            else
            {
                // if there is no AOI shapefile use a plain copy to apply CF adds/edits
                // CF adds/edits do not have an AOI
                GeoprocessingResponse result = (await DatasetUtils.Instance.CopyFeatureClassAsync(omdp, correctionFeaturesFc, correctionFeatureOutputFc, project.ProjectSpatialReference!));

                // A failed copy adds an error but does not return. The output checks below then
                // see a missing or empty file and clear the corrections.
                if (result is null || !result.Success)
                {
                    response.AddError(Strings.AnUnknownErrorOccurred);
                }
            }

            bool outputHasRows = await DatasetUtils.Instance.FeaturesExistAsync(correctionFeatureOutputFc, "");

            // Copy CF files to SurfaceRecon Project FC
            if (!File.Exists(correctionFeatureOutputFc) || !outputHasRows)
            {
                // if there are zero CF or the CF Shapefile AOI has zero features effectively disable CF processing
                ArcGIS.Desktop.Drone2Map.Services.Drone2MapProcessingService.Instance.ClearSURECorrectionFeatures(project);
            } 
            else 
            {
                // Sets CF information in SURE .init file
                try
                {
                    await SetCorrectionFeatureShapefileAsync(project, correctionFeaturesFolder);
                }
                catch (Exception)
                {
                    response.AddError(Strings.AnUnknownErrorOccurred);
                    return response;
                }
            }

            // Reported even after an error above, since the SURE settings may have been changed or
            // cleared either way.
            response.SetChangesMade(true);

            // Runs after SURE was given the correction folder, so the SURE settings must not
            // depend on the temp files staying on disk.
            Drone2MapModule.Instance.ClearTempFiles();

            return response;
        }

        public override string StartingMessage => OMProcessingTasks.SynchronizingCorrectionFeature;

        public override string FailedMessage => OMProcessingTasks.SynchronizeCorrectionFeatureFailed;

        public override string CompletedMessage => OMProcessingTasks.SynchronizedCorrectionFeature;

        /// <summary>
        /// A failed sync stops the whole processing run instead of letting reconstruction go ahead
        /// with stale corrections.
        /// </summary>
        public override bool FatalOnFail => true;

        /// <summary>
        /// Parameters will not be needed for this task.
        /// </summary>
        /// <returns></returns>
        public override IOrthoMappingProcessingParameters? GetParametersFromOptions(OMProcessingOptions options)
        {
            // The task works only from project state, so no processing parameters are built for
            // it.
            return null;
        }

        /// <summary>
        /// Determines if the task can run on the project.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="processorState"></param>
        /// <returns></returns>
        public override Task<bool> CanRunAsync(IDroneProject? project, IProcessorState processorState)
        {
            IOMDroneProject? omdp = project as IOMDroneProject;

            // overlaps .MustRun logic slightly, however separated .CanRun to ensure syncing occurs only after appropriate CF output has been generated.
            if (omdp?.ProjectOutputs is null || !Drone2MapModule.Instance.WorkspaceEngineInterface.IsProjectSUREProcessing(omdp))
                return Task.FromResult(false);

            var surfaceReconFolder = omdp.SurfaceReconProjectDirectory;

            ArcGIS.Desktop.Drone2Map.Product.IProjectOutput? correctionFeatureOutput = null;

            if (omdp.IsCorrectionFeature2D)
            {
                correctionFeatureOutput = project!.ProjectOutputs?.FirstOrDefault(X => X.Type == ProjectProductTypeEnum.CorrectionFeature);
            }
            else
            {
                correctionFeatureOutput = project!.ProjectOutputs?.FirstOrDefault(X => X.Type == ProjectProductTypeEnum.MultipatchCorrectionFeature);
            }
            
            // An empty output path combined with an existing Inputs/CF folder means the
            // corrections were deleted after an earlier sync. Returning true lets the run clear
            // them instead of deferring to the base checks.
            if (string.IsNullOrWhiteSpace(correctionFeatureOutput?.OutputPath) && 
                Directory.Exists(Path.Combine(surfaceReconFolder!, "Inputs", "CF")))
            {
                // at this point also check if correctionFeatureOutput is null.
                // SyncTask is null.OutputPath when the CF output has been deleted and is still within SureRecon SPR folder.
                // covers the case where the user has deleted the feature class CF prior to running this task.
                return Task.FromResult(true);
            }

            return base.CanRunAsync(project, processorState);
        }

        /// <summary>
        /// Determines if the task needs to run on the project.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="processor"></param>
        /// <returns></returns>
        public override async Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
        {
            OMDroneProject? omdp = project as OMDroneProject;

            if (omdp is null)
                return false;

            if (!Drone2MapModule.Instance.WorkspaceEngineInterface.IsProjectSUREProcessing(project))
                return false;

            // lastReconCorrectionFeaturePath is initialized after the first CF sync.
            string? lastReconCorrectionFeaturePath = GetMetadata<string>(RECON_CORRECTION_PATH);

            var surfaceReconFolder = (project as IOMDroneProject).SurfaceReconProjectDirectory;

            bool is2dCorrection = omdp.IsCorrectionFeature2D;

            ArcGIS.Desktop.Drone2Map.Product.IProjectOutput? correctionFeatureOutput = project.ProjectOutputs?.FirstOrDefault(
                x => x.Type == (is2dCorrection ? ProjectProductTypeEnum.CorrectionFeature : ProjectProductTypeEnum.MultipatchCorrectionFeature));

            // With no correction output of the current mode but an existing recon folder, the task
            // must run so ExecuteAsync can clear the corrections left from an earlier sync.
            if (correctionFeatureOutput == null && Directory.Exists(surfaceReconFolder))
            {
                // need to clear CF in the case the user has deleted the CF output.
                return true;
            }

            // An explicit RequiresSync flag overrides every later check. A stored value that is
            // not the boolean true means "do not run", even when the source data changed.
            if (correctionFeatureOutput?.Properties?.TryGetValue("RequiresSync", out object? value) ?? false)
            {
                // has been regenerated by refine (force=true)
                return value is bool v && v;
            }
            
            // check that the data location is not an empty string before checking dataset existence
            if(string.IsNullOrWhiteSpace(correctionFeatureOutput?.OutputPath))
            {
                // An output entry without a path gives nothing to compare, so the task is skipped
                // rather than failing later in a dataset lookup.
                return false;
            }

            // Decides whether the last synced shapes are stale. A non-empty source forces a sync
            // when the recon folder is gone or no sync path has been recorded yet. Otherwise the
            // geometry types of the recorded sync and the current source are compared.
            bool requiresSync = await QueuedTask.Run(async () => 
            {
                // return true if the data source outside of SureRecon.
                // syncs when user has pre-existing CFs and updates the CF and then reruns SURE.
                if (await DatasetUtils.Instance.FeaturesExistAsync(correctionFeatureOutput.OutputPath, ""))
                {
                    if (!Directory.Exists(surfaceReconFolder) || string.IsNullOrWhiteSpace(lastReconCorrectionFeaturePath))
                    {
                        return true;
                    }
                }

                // When the source has no features and no sync path has been recorded, the
                // null-forgiven path reaches this lookup as null. Only a real mismatch of two
                // known geometry types triggers a resync; Unknown on either side never does.
                GeometryType srReconCfFcType = DatasetUtils.Instance.GetFeatureClassGeometryType(lastReconCorrectionFeaturePath!);
                GeometryType outputCfFcType = DatasetUtils.Instance.GetFeatureClassGeometryType(correctionFeatureOutput.OutputPath);

                if (outputCfFcType != GeometryType.Unknown && srReconCfFcType != GeometryType.Unknown && outputCfFcType != srReconCfFcType)
                {
                    return true;
                }
                return false;
        
            });

            if(requiresSync) return true;

            return false;
        }
    }
}
