/*
 * Reads and applies the orthorectification method of the project's workspace mosaic dataset, which
 * is recorded in the dataset output's "BlockAdjustSource" property. It also wraps geoprocessing
 * tools that build overviews, pyramids, statistics, seamlines, color balancing and mosaic
 * candidates on a mosaic dataset output, and removes color balancing and seamlines. Flags in the
 * output's property bag connect these steps: successful tools set ColorBalanced, SeamlinesBuilt,
 * PyramidsAndStatsCalculated or MosaicCandidatesComputed, removals and candidate computation clear
 * them, and later calls read them to decide what to skip. Results come back as booleans, and
 * several methods log exceptions instead of rethrowing them.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Drone2Map.GP;
using GPToolInfo = ArcGIS.Desktop.Drone2Map.GP.GPToolInfo;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing;
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using log4net.Repository.Hierarchy;
using Microsoft.Win32;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Security.RightsManagement;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Product.Service;

internal class ImageCollectionProcessor
{
    /// <summary>
    /// Looks only at the first workspace mosaic dataset output. Returns null when the project is
    /// null, no such output exists, or the property is missing or not a string. Any unrecognised
    /// string maps to None, so "Solution Point Table" gives SolutionPoints while any other text
    /// gives None.
    /// </summary>
    internal OrthorectificationMethodEnum? GetImageCollectionOrthorectificationMethod(IOMDroneProject project)
    {
        var missionMdOutput = project?.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset) as OMWorkspaceMosaicDatasetOutput;
        if (missionMdOutput != null && missionMdOutput.Properties.TryGetValue("BlockAdjustSource", out object? source))
        {
            string? sourceStr = source as string;
            if (sourceStr != null)
            {
                switch (sourceStr)
                {
                    case "Solution Point Table":
                        return OrthorectificationMethodEnum.SolutionPoints;
                    case "SparsePointCloud":
                        return OrthorectificationMethodEnum.SparsePointCloud;
                    case "DenseDSM":
                        return OrthorectificationMethodEnum.DensePointCloud;
                    default:
                        return OrthorectificationMethodEnum.None;
                }
            }
        }
        return null;
    }

    internal async Task<bool> ApplyDSMAsync(IOMDroneProject project, OrthorectificationMethodEnum orthorectificationMethod, CancellationToken token)
    {
        // None removes any existing method and always reports true. Any enum value without a case
        // falls through to false.
        switch (orthorectificationMethod)
        {
            case OrthorectificationMethodEnum.None:
                await RemoveOrthorectificationAsync(project);
                return true;
            case OrthorectificationMethodEnum.SolutionPoints:
                return await ApplySolutionPointsAsync(project, token);
            case OrthorectificationMethodEnum.SparsePointCloud:
                return await ApplySparsePointCloudAsync(project, token);
            case OrthorectificationMethodEnum.DensePointCloud:
                return await ApplyDensePointCloudAsync(project, token);
        }

        return false;
    }

    private async Task RemoveOrthorectificationAsync(IOMDroneProject project)
    {
        // A dataset with no BlockAdjustSource yields null, not None, so it does not take this
        // early return and removal still runs.
        if (GetImageCollectionOrthorectificationMethod(project) == OrthorectificationMethodEnum.None)
        {
            return;
        }
        ((IDroneProject)project).Log(Strings.ClearingExistingOrthorectificationMethod,
            ProjectWorkflowCategory.Processing, ProjectLogLevel.Basic, MessageType.Info);
        await DSMToMosaicDatasetSupport.RemoveExistingBlockAdjustmentDSMAsync(project);
    }

    private async Task<bool> ApplySolutionPointsAsync(IOMDroneProject project, CancellationToken token)
    {
        var orthoDsmOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OrthorectificationDsm);

        // Nothing is regenerated when an orthorectification DSM exists and solution points are
        // already the recorded method. False here means nothing was applied, not that a task
        // failed.
        if (orthoDsmOutput != null && GetImageCollectionOrthorectificationMethod(project) == OrthorectificationMethodEnum.SolutionPoints)
        {
            return false;
        }
        // Uses default options when the project has none, so parameter extraction always has an
        // options object.
        var options = project.ProcessingOptions ?? new OMProcessingOptions();
        var task = OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.GenerateAndApplySolutionPointsDSMToMosaicDataset);
        var optionsForTask = task.GetParametersFromOptions(options);

        // The task runs only when its CanRunAsync check passes; otherwise the method returns false
        // without logging.
        if (await task.CanRunAsync(project, EmptyProcessorState.Instance))
        {
            ((IDroneProject)project).Log(Strings.UsingSolutionPointsAsOrthorectificationMethod,
                ProjectWorkflowCategory.Processing, ProjectLogLevel.Basic, MessageType.Info);
            // Each run gets a new GUID string.
            var res = await task.RunAsync(project, optionsForTask, null, Guid.NewGuid().ToString(),
                token);
            // Only a result that is neither an error nor cancelled counts as success.
            return !res.IsError && !res.IsCancelled;
        }

        return false;
    }

    private async Task<bool> ApplySparsePointCloudAsync(IOMDroneProject project, CancellationToken token)
    {
        // Options may be null here and are passed as-is to the stereo model and point cloud tasks;
        // defaults replace them only before the final task.
        var options = project.ProcessingOptions;
        var mdOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset) as OMWorkspaceMosaicDatasetOutput;
        // Every later step writes to or reads from this mosaic dataset, so a missing path ends the
        // method immediately.
        if (string.IsNullOrWhiteSpace(mdOutput?.OutputPath)) return false;

        // use DSM
        if (project.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Dsm) != null)
        {
            // When a DSM product is enabled and has a path, it is applied directly and the stereo
            // model, point cloud and generation stages are skipped. If applying it throws, the
            // error is logged and the method falls through to those stages.
            var dsmOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Dsm) as RasterOutput;

            if (!string.IsNullOrWhiteSpace(dsmOutput?.OutputPath))
            {
                try
                {
                    await Drone2MapProcessingService.Instance.ApplyDSMToMosaicDatasetAsync(project, mdOutput, dsmOutput);
                    // Recording the source lets GetImageCollectionOrthorectificationMethod report
                    // SparsePointCloud later.
                    mdOutput.AddProperty("BlockAdjustSource", "SparsePointCloud");
                    return true;
                }
                catch (Exception e)
                {
                    Drone2MapLogger.Error(e, nameof(ImageCollectionProcessor), nameof(ApplySparsePointCloudAsync), ApplicationLoggerType.Main);
                }
            }
        }

        // check stereo model
        if (!await QueuedTask.Run(()=>Drone2MapProcessingService.Instance.MosaicDatasetHasStereoModel(mdOutput?.OutputPath)))
        {
            // The stereo model is built only when the mosaic dataset lacks one; that check runs
            // through QueuedTask. If the task does not implement ICanRunStatelessProcessingTask or
            // cannot run, the method continues to the next stage without it.
            var smTask = OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.BuildStereoModel);
            var optionsForTask = smTask.GetParametersFromOptions(options);

            if (smTask is ICanRunStatelessProcessingTask smTaskState)
            {
                if (await smTaskState.CanRunAsync(project))
                {
                    ((IDroneProject)project).Log(Strings.UsingSparsePointCloudAsOrthorectificationMethod,
                        ProjectWorkflowCategory.Processing, ProjectLogLevel.Basic, MessageType.Info);
                    var res = await smTask.RunAsync(project, optionsForTask, token);
                    if (res.IsError || res.IsCancelled)
                    {
                        return false;
                    }
                }
            }
        }

        // Cancellation is checked between stages so that no further task starts after a cancel.
        if (token.IsCancellationRequested)
        {
            return false;
        }
        // generate point cloud
        if (project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.SparsePointCloud) == null)
        {
            // The sparse point cloud is generated only when the project has no SparsePointCloud
            // output yet. A failed or cancelled run stops the whole method with false.
            var smTask = OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.SparsePointCloudFromDynamicMosaic);
            var optionsForTask = smTask.GetParametersFromOptions(options);

            if (smTask is ICanRunStatelessProcessingTask smTaskState)
            {
                if (await smTaskState.CanRunAsync(project))
                {
                    var res = await smTask.RunAsync(project, optionsForTask, token);
                    if (res.IsError || res.IsCancelled)
                    {
                        return false;
                    }
                }
            }
        }

        if (token.IsCancellationRequested)
        {
            return false;
        }
        // generate DSM
        var orthoDsmOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OrthorectificationDsm);
        // The final generate-and-apply task is skipped when an orthorectification DSM exists and
        // SparsePointCloud is already recorded; the method then returns false.
        if (orthoDsmOutput == null || GetImageCollectionOrthorectificationMethod(project) != OrthorectificationMethodEnum.SparsePointCloud)
        {
            if (options == null) options = new OMProcessingOptions();
            var task = OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.GenerateAndApplySparsePointCloudToMosaicDataset);
            var optionsForTask = task.GetParametersFromOptions(options);
            if (task is ICanRunStatelessProcessingTask taskState)
            {
                if (await taskState.CanRunAsync(project))
                {
                    var res = await task.RunAsync(project, optionsForTask, token);
                    // The overall result is the result of this last task alone.
                    return !res.IsError && !res.IsCancelled;
                }
            }
        }
        return false;
    }

    private async Task<bool> ApplyDensePointCloudAsync(IOMDroneProject project, CancellationToken token)
    {
        var options = project.ProcessingOptions;
        // The Dsm output is preferred. Otherwise an OrthorectificationDsm output is used only when
        // its "ProductSource" property reads "DSM".
        var missionMdOutput = project.ProjectOutputs.FirstOrDefault(output => output.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset);
        var orthoDsmOutput = project.ProjectOutputs.FirstOrDefault(output => output.Type == ProjectProductTypeEnum.Dsm);
        if (orthoDsmOutput == null)
        {
            var orthorectificationDsmOutput = project.ProjectOutputs.FirstOrDefault(output => output.Type == ProjectProductTypeEnum.OrthorectificationDsm);
            if (orthorectificationDsmOutput != null && orthorectificationDsmOutput.Properties.TryGetValue("ProductSource", out object? prop))
            {
                if (prop?.ToString() == "DSM") orthoDsmOutput = orthorectificationDsmOutput;
            }
        }

        // The DSM found above serves only as this skip check. ApplyDSMToMosaicDataset runs unless
        // a DSM exists and DensePointCloud is already recorded.
        if (orthoDsmOutput == null || GetImageCollectionOrthorectificationMethod(project) != OrthorectificationMethodEnum.DensePointCloud)
        {
            if (options == null) options = new OMProcessingOptions();
            var dsmTask = OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.ApplyDSMToMosaicDataset);
            if (dsmTask is ICanRunStatelessProcessingTask taskState)
            {
                var optionsForTask = dsmTask.GetParametersFromOptions(options);

                if (await taskState.CanRunAsync(project))
                {
                    ((IDroneProject)project).Log(Strings.UsingDensePointCloudAsOrthorectificationMethod,
                        ProjectWorkflowCategory.Processing, ProjectLogLevel.Basic, MessageType.Info);
                    var res = await dsmTask.RunAsync(project, optionsForTask, token);
                    return !res.IsError && !res.IsCancelled;
                }
            }
        }
        return false;
    }

    internal async Task<bool> BuildOverviewsAsync(IDroneProject project, MosaicDatasetOutput mdOutput)
    {
        // Requires a project that can run geoprocessing and a non-blank dataset path; otherwise
        // returns false.
        if (project is LoggingAndGpSupport lgp && !string.IsNullOrWhiteSpace(mdOutput?.OutputPath))
        {
            try
            {
                // The dataset path is the only parameter passed to the Build Overviews tool.
                IReadOnlyList<string> parms = Geoprocessing.MakeValueArray(mdOutput?.OutputPath);
                GPToolInfo tool = new(GeoprocessingLabels.BuildingOverviews, "management.BuildOverviews",
                    ProjectWorkflowCategory.Product, parms);
                var gpResp = await lgp.ExecuteGPToolAsync(tool);
                // The property pattern treats a null response the same as a failed one.
                return gpResp is { Success: true };
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error(e, nameof(ImageCollectionProcessor), nameof(BuildOverviewsAsync), ApplicationLoggerType.Main);
            }
        }

        return false;
    }

    internal Task<bool> RemoveColorBalancingAsync(MosaicDatasetOutput mdOutput)
    {
        // Work is done synchronously and wrapped in completed tasks. Both a blank path and a null
        // item return false.
        if (string.IsNullOrWhiteSpace(mdOutput?.OutputPath)) return Task.FromResult(false);
        try
        {
            var item = ItemFactory.Instance.Create(mdOutput.OutputPath, ItemFactory.ItemType.PathItem);
            if (item == null) return Task.FromResult(false);

            // Deletes the "ColorBalancing" property of the mosaic dataset through the raster
            // properties service for the current project.
            DataSourcesRasterModule.RasterPropertiesService.RemoveMosaicDatasetProperty(ArcGIS.Desktop.Core.Project.Current.ID,
                item.ItemInfoValue, "ColorBalancing");
        }
        catch (Exception e)
        {
            Drone2MapLogger.Error(e, nameof(ImageCollectionProcessor), nameof(RemoveColorBalancingAsync), ApplicationLoggerType.Main);
            return Task.FromResult(false);
        }

        // The ColorBalanced flag is cleared only after the removal call succeeds, so a failure
        // leaves it set.
        mdOutput.RemoveProperty(MosaicDatasetOutputProperties.ColorBalanced);
        return Task.FromResult(true);
    }

    internal async Task<bool> RemoveSeamlinesAsync(MosaicDatasetOutput mdOutput)
    {
        try
        {
            // There is no up-front path check. Any exception from item creation or removal is
            // logged and the method returns false.
            var item = ItemFactory.Instance.Create(mdOutput.OutputPath, ItemFactory.ItemType.PathItem);
            // Unlike color balancing removal, this call runs inside QueuedTask.
            await QueuedTask.Run(() =>
            {
                DataSourcesRasterModule.RasterPropertiesService.RemoveMosaicDatasetProperty(ArcGIS.Desktop.Core.Project.Current.ID,
                    item.ItemInfoValue, "Seamlines");
            });
            // SeamlinesBuilt is cleared only when the removal did not throw.
            mdOutput.RemoveProperty(MosaicDatasetOutputProperties.SeamlinesBuilt);
            return true;
        }
        catch (Exception e)
        {
            Drone2MapLogger.Error(e, nameof(ImageCollectionProcessor), nameof(RemoveSeamlinesAsync), ApplicationLoggerType.Main);
        }

        return false;
    }

    internal async Task<bool> ColorBalanceAsync(LoggingAndGpSupport lgp, ColorBalancingParameters parms, MosaicDatasetOutput mdOutput, CancellationToken token)
    {
        if (lgp is OMDroneProject project)
        {
            project.Log(ProcessingStrings.ColorBalancing,
                ProjectWorkflowCategory.Product, ProjectLogLevel.Basic, MessageType.Info);

            // Pyramids and statistics are built first when the output's flag says they are
            // missing.
            if (!mdOutput.OutputParameterIsTrue(MosaicDatasetOutputProperties.PyramidsAndStatsCalculated))
            {
                var pyramidsGpTool = mdOutput.CreateBuildPyramidsAndStatisticsGpToolInfo(project);
                await lgp.ExecuteGPToolAsync(pyramidsGpTool);
            }
            // Cancellation is checked between the two tools, so a cancel after the pyramids stage
            // skips color balancing.
            if (token.IsCancellationRequested)
                return false;

            var gpTool = mdOutput.CreateColorBalanceGpToolInfo(project);

            
            var gpResponse = await lgp.ExecuteGPToolAsync(gpTool, token);
            if (gpResponse.Success)
            {
                // This flag is the one that RemoveColorBalancingAsync clears.
                mdOutput.AddProperty(MosaicDatasetOutputProperties.ColorBalanced, true);
                return true;
            }
        }

        return false;
    }

    internal async Task<bool> BuildSeamlinesAsync(IDroneProject project, BuildSeamlinesParameters parms, MosaicDatasetOutput mdOutput, CancellationToken token)
    {
        // Runs only for an OMDroneProject with a non-blank dataset path; parms reaches the tool
        // only through CreateBuildSeamlinesGpToolInfo.
        if (project is OMDroneProject omDrone && !string.IsNullOrWhiteSpace(mdOutput?.OutputPath))
        {
            omDrone.Log(ProcessingStrings.BuildingSeamlines,
                ProjectWorkflowCategory.Product, ProjectLogLevel.Basic, MessageType.Info);
            var gpTool = mdOutput.CreateBuildSeamlinesGpToolInfo(project, parms);
            var gpResponse = await omDrone.ExecuteGPToolAsync(gpTool, token);
            if (gpResponse.Success)
            {
                // Setting SeamlinesBuilt pairs with its removal in RemoveSeamlinesAsync.
                mdOutput.AddProperty(MosaicDatasetOutputProperties.SeamlinesBuilt, true);
                return true;
            }
        }

        return false;
    }

    internal async Task<bool> ComputeMosaicCandidatesAsync(LoggingAndGpSupport lgp, ComputeMosaicCandidateParameters parms, MosaicDatasetOutput mdOutput)
    {
        if ( lgp is OMDroneProject project)
        {
            project.Log(ProcessingStrings.ComputingMosaicCandidates,
                ProjectWorkflowCategory.Product, ProjectLogLevel.Basic, MessageType.Info);

            // Geoprocessing parameters are positional, and the dataset path always comes first.
            // Optional values are appended only when set; "#" holds an unset overlap's position.
            List<object> parmList = new(new object[] { mdOutput.OutputPath });
            // Example lists: overlap 0.6 with no loss gives [path, 0.6]; no overlap with loss 0.05
            // gives [path, "#", 0.05]; both unset, or null parms, gives [path].
            if (parms != null)
            {
                if (parms.MaximumAreaOverlap.HasValue)
                    parmList.Add(parms.MaximumAreaOverlap!.Value);
                else if (parms.MaximumAreaLossAllowed.HasValue)
                    parmList.Add("#");

                if (parms.MaximumAreaLossAllowed.HasValue)
                    parmList.Add(parms.MaximumAreaLossAllowed!.Value);
            }

            IReadOnlyList<string> gpParms = Geoprocessing.MakeValueArray(parmList.ToArray());

            GPToolInfo gpTool = new(GeoprocessingLabels.ComputingMosaicCandidates,
                "management.ComputeMosaicCandidates",
                ProjectWorkflowCategory.Processing, gpParms);

            var gpResp = await lgp.ExecuteGPToolAsync(gpTool);
            if (gpResp != null && gpResp.Success)
            {
                // New candidates invalidate earlier pyramids, statistics and dataset properties,
                // so those flags are cleared. A following ColorBalanceAsync therefore rebuilds
                // pyramids and statistics.
                mdOutput.AddProperty(MosaicDatasetOutputProperties.MosaicCandidatesComputed, true);
                mdOutput.RemoveProperty(MosaicDatasetOutputProperties.PyramidsAndStatsCalculated);
                mdOutput.RemoveProperty(MosaicDatasetOutputProperties.MosaicDatasetPropertiesSet);
            }

            return gpResp is { Success: true }; 
        }

        return false;
    }

    internal async Task<bool> BuildPyramidsAsync(LoggingAndGpSupport lgp, string rasterPath, bool skipFirstLevel = false, string method = "BILINEAR")
    {
        // A blank path returns false before any logging or tool call.
        if (string.IsNullOrWhiteSpace(rasterPath))
            return false;

        if (lgp is OMDroneProject project)
        {
            project.Log(ProcessingStrings.BuildingPyramids,
                ProjectWorkflowCategory.Product, ProjectLogLevel.Basic, MessageType.Info);

            // The list is positional: level -1 requests the full pyramid set, SKIP_FIRST omits the
            // base level when asked, "#" keeps one position at its default, and OVERWRITE rebuilds
            // existing pyramids.
            List<object> parmList = new()
            {
                rasterPath,
                -1,
                skipFirstLevel ? "SKIP_FIRST" : "NONE",
                method,
                "DEFAULT",
                "#",
                "OVERWRITE"
            };

            IReadOnlyList<string> gpParms = Geoprocessing.MakeValueArray(parmList.ToArray());

            GPToolInfo gpTool = new(GeoprocessingLabels.BuildingPyramids,
                "management.BuildPyramids",
                ProjectWorkflowCategory.Processing, gpParms);

            var gpResp = await lgp.ExecuteGPToolAsync(gpTool);
            return gpResp is { Success: true };
        }

        return false;
    }

    /// <summary>
    /// The default SQL limits work to items whose CANDIDATE field is 1, which ties this call to
    /// rows chosen by ComputeMosaicCandidatesAsync.
    /// </summary>
    internal async Task<bool> BuildPyramidsAndCalculateStatisticsAsync(LoggingAndGpSupport lgp, BuildPyramidsAndCalculateStatisticsParameters parms, MosaicDatasetOutput mdOutput, string sql = "CANDIDATE = 1")
    {
        if (lgp is OMDroneProject project)
        {
            // Logs the pyramids message whenever pyramids are requested, even when statistics are
            // also calculated.
            project.Log(parms.BuildPyramids ? ProcessingStrings.BuildingPyramids : ProcessingStrings.CalculatingStatistics,
                ProjectWorkflowCategory.Product, ProjectLogLevel.Basic, MessageType.Info);

            // Resampling follows the orthomosaic product setting rather than a value in parms.
            var resamplingMethod = lgp.GetOutputProductSetting<string>(
                ProjectProductTypeEnum.Orthomosaic,
                "resamplingMethod");

            (long xSkip, long ySkip) = DatasetUtils.Instance.ComputeXYSkipForTemplate(project,
                ProjectProductTypeEnum.Orthomosaic, parms.XSkipFactor, parms.YSkipFactor);

            // The order must match the tool's parameter order. Empty strings and "#" only hold
            // positions, and SKIP_EXISTING or OVERWRITE follows parms.SkipExisting.
            List<object> parmList = new()
            {
                mdOutput.OutputPath,
                "NONE",
                parms.BuildPyramids ? "BUILD_PYRAMIDS" : "NONE",
                parms.CalculateStatistics ? "CALCULATE_STATISTICS" : "NONE",
                "NONE",
                "",
                parms.EstimateStatistics ? "ESTIMATE_STATISTICS" : "NONE",
                xSkip,
                ySkip,
                "",
                "#",
                "NONE",
                resamplingMethod,
                "DEFAULT",
                "#",
                parms.SkipExisting ? "SKIP_EXISTING" : "OVERWRITE",
                sql
            };

            IReadOnlyList<string> gpParms = Geoprocessing.MakeValueArray(parmList.ToArray());


            GPToolInfo gpTool = new(GeoprocessingLabels.BuildingPyramidsAndStats,
                "management.BuildPyramidsAndStatistics",
                ProjectWorkflowCategory.Processing, gpParms);

            var gpResp = await lgp.ExecuteGPToolAsync(gpTool);
            // The flag is set only when statistics were requested and the tool succeeded. A
            // pyramids-only run leaves it unset, so ColorBalanceAsync still runs its pyramids and
            // statistics step.
            if (parms.CalculateStatistics && gpResp is { Success: true })
            {
                mdOutput.AddProperty(MosaicDatasetOutputProperties.PyramidsAndStatsCalculated, true);
            }

            return gpResp is { Success: true };
        }

        return false;
    }
}
