/*
 * Derives a DTM from the project's existing DSM file with one call to the processing service's
 * DSMTToDTM, then registers the result as a project output. MustRunAsync needs DTM as an enabled
 * product. CanRunAsync also needs a SURE-processing project with a DSM output whose file exists.
 * ExecuteAsync checks the DSM path again through the dependency map before converting into an
 * empty temp folder. After a successful run, OnTaskRunSuccessfully tags each output with the DSM's
 * ProcId as CloudSourceProcId and saves the project.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Services;
using MimeTypes;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products
{
  internal class GenerateDtmFromDsm : OMProcessingTaskWithOutputDependencies, IRemoveMapProductLayersBeforeRun, IOM2DProductProcessingTask
  {
    public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
      => options?.GenerateDtmParameters;

    /// <summary>
    /// ExecuteAsync reads the Dsm path from the dependency map, matching the single type in this
    /// list.
    /// </summary>
    protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning
    {
      get
      {
        return _requiredTypesForRunning;
      }
    }

    /// <summary>
    /// Lists the same two prerequisite tasks as the surface-reconstruction DSM task.
    /// </summary>
    public IReadOnlyList<OMProcessingTaskId> RequiredTasksForRunning
    {
      get
      {
        return _requireTasksForRunning;
      }
    }

    private static readonly List<ProjectProductTypeEnum> _requiredTypesForRunning = new List<ProjectProductTypeEnum>
    {
      ProjectProductTypeEnum.Dsm
    };

    private static readonly List<OMProcessingTaskId> _requireTasksForRunning = new List<OMProcessingTaskId>()
    {
      OMProcessingTaskId.GenerateRawPointCloud,
      OMProcessingTaskId.GenerateDSMProcessingLasPointCloud
    };

    /// <summary>
    /// Shares ProcessingStep with the DSM tasks but has product step Dtm and order 3.
    /// </summary>
    public override OMProcessingTaskId TaskId => OMProcessingTaskId.DtmFromSurfaceReconFolder;
    public override OMProcessingStepEnum ProcessingStep => OMProcessingStepEnum.Products2d;
    public override OMProductStepEnum ProductStep => OMProductStepEnum.Dtm;
    public override string StartingMessage => OMProcessingTasks.GeneratingDtm;
    public override string FailedMessage => OMProcessingTasks.GeneratingDtmFailed;
    public override string CompletedMessage => OMProcessingTasks.GeneratedDtm;
    public int Product2DStepOrder => 3;

    public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
    {
      // A null project or a null enabled list yields false instead of throwing.
      if (project?.EnabledOutputProductTypes == null)
        return Task.FromResult(false);

      // Did we request a DTM
      return Task.FromResult(project.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Dtm) != null);
    }

    /// <summary>
    /// Unlike the DSM task, this tests for a file, the DSM output path, rather than a folder, and
    /// logs nothing when the check fails.
    /// </summary>
    public override async Task<bool> CanRunAsync(IDroneProject project, IProcessorState processorState)
    {
      if (await base.CanRunAsync(project, processorState))
      {
        IOMDroneProject omProject = project as IOMDroneProject;
        if (omProject != null && Drone2MapModule.Instance.WorkspaceEngineInterface.IsProjectSUREProcessing(omProject))
        {
          IProjectOutput outputInput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Dsm);
          if (outputInput != null && File.Exists(outputInput.OutputPath))
          {
            return true;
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
        // ProcId is taken from the Dsm output, this task's input, and not from the point cloud
        // output that the DSM task reads.
        var p = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Dsm);
        if (p?.Properties?.ContainsKey("ProcId") ?? false)
        {
          // if we have ProcId in the source, go back and update our output with the source (Groups outputs).
          foreach (var output in response.Outputs)
          {
            output.AddProperty("CloudSourceProcId", p.Properties["ProcId"] );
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
        if (procParams is GenerateDtmParameters generateDtmParameters)
        {
          if (project.ProjectOutputs != null)
          {
            var dependencyMap = GenerateDependencyMap(project);
            // Missing dependencies are reported as two errors: a general message and the
            // comma-joined list.
            if (dependencyMap.MissingDependencies.Any())
            {
              response.AddError(OMProcessingTasks.TaskIsMissingRequiredInputs);
              response.AddError(string.Join(",", dependencyMap.MissingDependencies));
              return response;
            }

            string dsmInput = dependencyMap.GetOutputPathForProduct(ProjectProductTypeEnum.Dsm);

            // A path that is null or names no file fails here with the missing-dependencies error,
            // before any output or temp folder is made.
            if (File.Exists(dsmInput) == false)
            {
              response.AddError(OMProcessingTasks.TaskIsMissingRequiredDependencies);
              return response;
            }

            ProjectOutput dtmOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.Dtm);

            try
            {
              IGeoprocessingProject geoProj = (IGeoprocessingProject)project;
              string tempOutputFolder = project.GetEmptyTempDirectory(true);

              string finalFileName = Drone2MapModule.Instance.WorkspaceEngineInterface.GetLayerNameForProduct(dtmOutput);
              string finalFilePath = FileUtils.Instance.NormalizePath(Path.Combine(tempOutputFolder, finalFileName + ".tif"));

              // A false result fails the task without looking for a partial file. Exceptions
              // thrown by the call go to the catch below.
              if (await Drone2MapProcessingService.Instance.DSMTToDTM(project, dsmInput, finalFilePath) == false)
              {
                response.AddError(OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
                return response;
              }

              // Even after a true result, the output file must exist before it is registered.
              if (File.Exists(finalFilePath) == true)
              {
                dtmOutput.AddProperty("bandCount", 1); // we are generating a single band dtm
                dtmOutput.SourceProductPath = finalFilePath;
                OMTaskUtils.Instance.AddFilesInFolderToSourceAuxProductOutput(dtmOutput, tempOutputFolder, new List<string>() { finalFilePath });
                // Unlike the DSM task, the DTM is always added to the project, without checking
                // the enabled products again.
                if (await project.AddOutputAsync(dtmOutput))
                {
                  response.AddOutput(dtmOutput);
                }
                else
                {
                  response.AddError(OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
                  return response;
                }

                // Temp files are cleared only after AddOutputAsync has accepted the output.
                project.ClearTempFiles();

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
              // The cast to IGeoprocessingProject, temp folder creation, naming, conversion and
              // registration all report the same DEM error here.
              Drone2MapLogger.Error(ex, nameof(GenerateDtmFromDsm), nameof(ExecuteAsync), ServiceContracts.ApplicationLoggerType.Main);
              response.AddError(OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);

              return response;
            }
          }
        }
      }

      // Reached when the project is not LoggingAndGpSupport, the parameters are not
      // GenerateDtmParameters, or ProjectOutputs is null. The response then has no errors and no
      // outputs.
      return response;
    }
    /// <summary>
    /// Products listed for IRemoveMapProductLayersBeforeRun: the DTM and its shaded relief.
    /// </summary>
    public IReadOnlyList<ProjectProductTypeEnum> LayerRemovalProducts { get; } = new List<ProjectProductTypeEnum>()
    {
      ProjectProductTypeEnum.Dtm,
      ProjectProductTypeEnum.DtmShadedRelief
    };
  }
}
