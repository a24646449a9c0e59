/*
 * Builds the project DSM by merging the GeoTIFF tiles that surface reconstruction wrote under
 * Results/DSM/tif into one raster. CanRunAsync checks that folder only for SURE-processing
 * projects and needs at least one .tif in it. ExecuteAsync finds the same folder again through the
 * dependency map. It then merges into an empty temp folder with pyramids and statistics, and
 * registers the result with the project only when DSM is an enabled product. Afterwards,
 * OnTaskRunSuccessfully copies the ProcId of the ProcessingLasPointCloudDSM output onto each new
 * output as CloudSourceProcId and saves the project.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Services;
using ServiceContracts;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Events;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products
{
  internal class GenerateDsmFromSurfaceReconFolderTask : OMProcessingTaskWithOutputDependencies, IRemoveMapProductLayersBeforeRun, IOM2DProductProcessingTask
  {
    public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
      => options?.GenerateDsmParameters;

    /// <summary>
    /// ExecuteAsync reads the OMSurfaceReconstruction path from the dependency map, matching the
    /// single type in this list.
    /// </summary>
    protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning
    {
      get
      {
        return _requiredTypesForRunning;
      }
    }

    /// <summary>
    /// Lists the same two prerequisite tasks as the DTM-from-DSM task.
    /// </summary>
    public IReadOnlyList<OMProcessingTaskId> RequiredTasksForRunning
    {
      get
      {
        return _requireTasksForRunning;
      }
    }

    /// <summary>
    /// Static lists shared by every instance; nothing here changes them after they are built.
    /// </summary>
    private static readonly List<ProjectProductTypeEnum> _requiredTypesForRunning = new List<ProjectProductTypeEnum>
    {
      ProjectProductTypeEnum.OMSurfaceReconstruction
    };

    private static readonly List<OMProcessingTaskId> _requireTasksForRunning = new List<OMProcessingTaskId>()
    {
      OMProcessingTaskId.GenerateRawPointCloud,
      OMProcessingTaskId.GenerateDSMProcessingLasPointCloud
    };

    public override OMProcessingTaskId TaskId => OMProcessingTaskId.DsmFromSurfaceReconFolder;
    public override OMProcessingStepEnum ProcessingStep => OMProcessingStepEnum.Products2d;
    public override OMProductStepEnum ProductStep => OMProductStepEnum.Dsm;
    public override string StartingMessage => OMProcessingTasks.GeneratingDsm;
    public override string FailedMessage => OMProcessingTasks.GeneratingDsmFailed;
    public override string CompletedMessage => OMProcessingTasks.GeneratedDsm;
    public int Product2DStepOrder => 2;
    /// <summary>
    /// Runs whenever DSM is among the enabled products. A null project or a null list yields false
    /// instead of throwing.
    /// </summary>
    public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
    {
      if (project?.EnabledOutputProductTypes != null)
      {
        return Task.FromResult(project.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Dsm) != null);
      }

      return Task.FromResult(false);
    }

    /// <summary>
    /// True only when the base checks pass, the project is an IOMDroneProject on SURE processing,
    /// the reconstruction output folder exists and its Results/DSM/tif folder holds at least one
    /// .tif. Every other path falls through to false.
    /// </summary>
    public override async Task<bool> CanRunAsync(IDroneProject project, IProcessorState processorState)
    {
      if (await base.CanRunAsync(project, processorState))
      {
        if (project is IOMDroneProject omProject)
        {
          if (Drone2MapModule.Instance.WorkspaceEngineInterface.IsProjectSUREProcessing(project))
          {
            IProjectOutput surfaceReconstructionProductInput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMSurfaceReconstruction);
            if (surfaceReconstructionProductInput != null && Directory.Exists(surfaceReconstructionProductInput.OutputPath))
            {
              // Make sure at least 1 dsm file is in the folder... this is the indicators we have a DSM in the folder
              string dsmFolder = Path.Combine(surfaceReconstructionProductInput.OutputPath, "Results", "DSM", "tif");
              // Directory.Exists is tested first so that GetFiles is not called on a missing
              // folder. The pattern searches only the top level of that folder.
              bool hasDsmList = (Directory.Exists(dsmFolder) && Directory.GetFiles(dsmFolder, "*.tif").Length > 0);
              if (!hasDsmList)
              {
                // The warning is logged only when the reconstruction folder exists but has no
                // tiles; the other false results log nothing.
                project.Log(OMProcessingTasks.NoDsmInSurfaceReconstructionFolder, ProjectWorkflowCategory.Processing, ProjectLogLevel.Basic, MessageType.Warn);
              }
              return hasDsmList;
            }
          }
        }
      }
      return false;
    }

    protected override async Task OnTaskRunSuccessfully(IOMDroneProject project, IOrthoMappingProcessingParameters parm, OMProcessingTaskResponse response, CancellationToken token)
    {
      await base.OnTaskRunSuccessfully(project, parm, response, token);

      // A null project returns after the base handling, so nothing is saved.
      if (project == null) return;

      if (response?.Outputs != null)
      {
        var p = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ProcessingLasPointCloudDSM);
        // A null Properties or a missing ProcId key makes this false through ??. The outputs are
        // then left as they are, but the project is still saved.
        if (p?.Properties?.ContainsKey("ProcId") ?? false)
        {
          // if we have ProcId in the source, go back and update our output with the source (Groups outputs).
          foreach (var output in response.Outputs)
          {
            output.AddProperty("CloudSourceProcId", p.Properties["ProcId"]);
          }
        }
      }
      project.Save();
    }

    protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOMDroneProject project, IOrthoMappingProcessingParameters procParams, string processingId, CancellationToken token)
    {
      var response = new OMProcessingTaskResponse(ProcessingStep, ProductStep, TaskId);

      if (project is LoggingAndGpSupport parent)
      {
        if (procParams is GenerateDsmParameters generateDsmParameters)
        {
          if (project.ProjectOutputs != null)
          {
            // Missing dependencies are reported as two errors: a general message and the
            // comma-joined list.
            var dependencyMap = GenerateDependencyMap(project);
            if (dependencyMap.MissingDependencies.Any())
            {
              response.AddError(OMProcessingTasks.TaskIsMissingRequiredInputs);
              response.AddError(string.Join(",", dependencyMap.MissingDependencies));
              return response;
            }

            string surfaceReconstructionFolder = dependencyMap.GetOutputPathForProduct(ProjectProductTypeEnum.OMSurfaceReconstruction);

            if (Directory.Exists(surfaceReconstructionFolder) == false)
            {
              response.AddError(OMProcessingTasks.TaskIsMissingRequiredDependencies);
              return response;
            }

            string inFolder = Path.Combine(surfaceReconstructionFolder, "Results", "DSM", "tif");

            if (Directory.Exists(inFolder) == false)
            {
              response.AddError(OMProcessingTasks.TaskIsMissingRequiredDependencies);
              return response;
            }

            // The output is created before the try because its product type decides the layer name
            // used for the file.
            ProjectOutput dsmOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.Dsm);

            try
            {
              IGeoprocessingProject geoProj = (IGeoprocessingProject)project;
              // This folder is later handed to AddFilesInFolderToSourceAuxProductOutput, so its
              // contents after the merge become part of the output.
              string tempOutputFolder = project.GetEmptyTempDirectory(true);

              string finalFileName = Drone2MapModule.Instance.WorkspaceEngineInterface.GetLayerNameForProduct(dsmOutput);
              // Example: a layer name of DSM gives DSM.tif inside the temp folder, passed through
              // NormalizePath.
              string finalFilePath = FileUtils.Instance.NormalizePath(Path.Combine(tempOutputFolder, finalFileName + ".tif"));

              // Pyramids and statistics are rebuilt even if present, because SkipExisting is
              // false. Skip factors of 1 sample every pixel in both directions.
              BuildPyramidAndStatisticsParameters stats = new BuildPyramidAndStatisticsParameters();

              stats.BuildPyramids = true;
              stats.CalculateStatistics = true;
              stats.SkipExisting = false;
              stats.EstimateStatistics = true;
              stats.YSkipFactor = 1;
              stats.XSkipFactor = 1;

              // Progress is published around the merge. The finally block publishes 100 whether
              // MergeTiles returns or throws.
              DroneProcessingProgressChangedEvent.Publish(-1);

              try
              {
                // Compression, quality, resampling and tile size come from the shared DSM raster
                // settings. Only NoData and the output spatial reference are fixed here.
                OMTaskUtils.RasterGenerationInfo tileInfo = OMTaskUtils.Instance.GetRasterGenerationInfo(project,
                                                                                                      ProjectProductTypeEnum.Dsm,
                                                                                                      1);
                // With NoData set to "0", cells of value 0 in the merged DSM count as no data. The
                // output takes the project spatial reference, serialised to XML.
                MergeRasterTilesParameters mergeParameters = new MergeRasterTilesParameters
                {
                  CompressionQuality = tileInfo.CompressionQuality,
                  Compression = tileInfo.Compression,
                  ResamplingMethod = tileInfo.ResampleMethod,
                  TileSize = tileInfo.TileSize,
                  NoData = "0",
                  NoDataMethod = String.Empty,
                  OutSrXML = project.ProjectSpatialReference.ToXml()
                };
                Drone2MapProcessingService.Instance.MergeTiles(inFolder, finalFilePath, mergeParameters, stats);
              }
              catch (Exception ex)
              {
                // A merge exception is logged and reported as one DEM error; the finally block
                // still runs before the return.
                Drone2MapLogger.Error(ex, nameof(GenerateDsmFromSurfaceReconFolderTask), nameof(ExecuteAsync), ServiceContracts.ApplicationLoggerType.Main);

                response.AddError(OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);

                return response;
              }
              finally
              {
                DroneProcessingProgressChangedEvent.Publish(100);
              }

              DroneProcessingProgressChangedEvent.Publish(100);

              // Success is judged by the merged file existing on disk, not by MergeTiles
              // returning.
              if (File.Exists(finalFilePath) == true)
              {

                dsmOutput.AddProperty("bandCount", 1); // we are generating a single band dsm
                dsmOutput.SourceProductPath = finalFilePath;
                OMTaskUtils.Instance.AddFilesInFolderToSourceAuxProductOutput(dsmOutput, tempOutputFolder, new List<string>() { finalFilePath });
                // When DSM is not enabled, the output goes into the response without being added
                // to the project, and the temp files are not cleared in that branch.
                if (project.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Dsm) != null)
                {
                  // If the project rejects the output, the error is returned before any temp
                  // cleanup.
                  if (await project.AddOutputAsync(dsmOutput))
                  {
                    response.AddOutput(dsmOutput);
                  }
                  else
                  {
                    response.AddError(OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
                    return response;
                  }
                  // Temp files are cleared only after AddOutputAsync has accepted the output.
                  project.ClearTempFiles();
                }
                else
                {
                  response.AddOutput(dsmOutput);
                }

                return response;
              }
              else
              {
                response.AddError(OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);

                return response;
              }
            }
            catch (Exception ex)
            {
              // Failures outside the merge are reported with the same DEM error. These include the
              // project cast, the temp folder, file naming and AddOutputAsync.
              Drone2MapLogger.Error(ex, nameof(GenerateDsmFromSurfaceReconFolderTask), nameof(ExecuteAsync), ServiceContracts.ApplicationLoggerType.Main);
              response.AddError(OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);

              return response;
            }
          }
        }
      }

      // Reached when the project is not LoggingAndGpSupport, the parameters are not
      // GenerateDsmParameters, or ProjectOutputs is null. The response then has no errors and no
      // outputs.
      return response;
    }
    /// <summary>
    /// Products listed for IRemoveMapProductLayersBeforeRun: the DSM and its shaded relief.
    /// </summary>
    public IReadOnlyList<ProjectProductTypeEnum> LayerRemovalProducts { get; } = new List<ProjectProductTypeEnum>()
    {
      ProjectProductTypeEnum.Dsm,
      ProjectProductTypeEnum.DsmShadedRelief
    };
  }
}
