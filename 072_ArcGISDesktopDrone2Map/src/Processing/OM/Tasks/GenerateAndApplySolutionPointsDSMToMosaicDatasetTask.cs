using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
  /// <summary>
  /// Interpolates an elevation surface from the solution point table into the orthorectification
  /// DSM output, registers it in the project and applies it to the workspace mosaic dataset.
  /// </summary>
  class GenerateAndApplySolutionPointsDSMToMosaicDatasetTask : OMProcessingTaskWithOutputDependencies, 
    IOMAdjustImagesProcessingTask, IDrone2MapProcessingTask, ICanRunStatelessProcessingTask
  {
    /// <summary>
    /// Both products must exist before the task can run; the point table is the interpolation input
    /// and the mosaic dataset receives the surface.
    /// </summary>
    private static readonly List<ProjectProductTypeEnum> _requiredTypesForRunning = new(2)
    {
      ProjectProductTypeEnum.OMWorkspaceMosaicDataset,
      ProjectProductTypeEnum.SolutionPointTable
    };
    /// <summary>
    /// Identification of the task
    /// </summary>
    public override OMProcessingTaskId TaskId => OMProcessingTaskId.GenerateAndApplySolutionPointsDSMToMosaicDataset;

    /// <summary>
    /// Identification of the product step for this processing step
    /// </summary>
    public override OMProductStepEnum ProductStep => OMProductStepEnum.NonProduct;

    /// <summary>
    /// The string sent to messages when the processing begins
    /// </summary>
    public override string StartingMessage => Properties.OMProcessingTasks.GeneratingDsm;
    /// <summary>
    /// The string sent to messages if the processing fails
    /// </summary>
    public override string FailedMessage => Properties.OMProcessingTasks.GeneratingDsmFailed;
    /// <summary>
    /// The string sent to messages when the processing is complete
    /// </summary>
    public override string CompletedMessage => Properties.OMProcessingTasks.GeneratedDsm;


    public int AdjustImagesStepOrder => OMTaskUtils.Instance.GetAdjustImagesPosition(this);

    /// <summary>
    /// Gets a value indicating if this task can run based on input data from project alone
    /// </summary>
    /// <param name="project">the project</param>
    /// <returns>true if it can run, false,  otherwise</returns>
    public Task<bool> CanRunAsync(IDroneProject project) => CanRunAsync(project, EmptyProcessorState.Instance);

    /// <summary>
    /// List of project product types required for the task to run
    /// </summary>
    protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning => _requiredTypesForRunning;

    /// <summary>
    /// Gets the processing parameters for this task form the processing options model
    /// </summary>
    /// <param name="options">the options</param>
    /// <returns>the processing parameters for this task</returns>
    public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options)
    {
      return options?.GenerateDsmParameters;
    }

    /// <summary>
    /// Core execution logic for this task
    /// </summary>
    /// <param name="procParams">the processing parameters for this task</param>
    /// <param name="project">the project</param>
    /// <param name="processorState">the temporary processing state</param>
    /// <param name="processingId">unique string identifying the current set of processing steps being executed</param>
    /// <param name="token">cancellation token</param>
    /// <returns>the processing task response</returns>
    protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters procParams,
      IOMDroneProject project, IProcessorState processorState, string processingId, CancellationToken token)
    {

      OMProcessingTaskResponse response = new OMProcessingTaskResponse(OMTaskUtils.Instance.GetProcessingStepFromTask(this), this.ProductStep, this.TaskId);

      // Needs a project that can run geoprocessing and parameters of the DSM type; any other
      // combination falls through to the invalid-parameters error.
      if (project is LoggingAndGpSupport lgp && procParams is GenerateDsmParameters igp && project.ProjectOutputs != null)
      {
        // Clears any earlier block-adjustment surface first, so a stale surface is gone before the
        // new one is written to the same path.
        await DSMToMosaicDatasetSupport.RemoveExistingBlockAdjustmentDSMAsync(project);
        var sps = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.SolutionPointTable);
        // A missing or blank table path ends the task with an error, before any geoprocessing
        // runs.
        if (string.IsNullOrWhiteSpace(sps?.OutputPath))
        {
          response.AddError(Properties.OMProcessingTasks.TaskIsMissingRequiredInputs);
          return response;
        }
        var inTableFile = sps.OutputPath;

        var demOutput = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.OrthorectificationDsm) as OrthorectificationDsmOutput;
        var rasterOutputFile = DSMToMosaicDatasetSupport.GetBlockAdjustmentDSMOutputPath(project, demOutput);
        var rasterOutputFolder = Path.GetDirectoryName(rasterOutputFile);

        // These start empty; without sparse point cloud parameters the task returns an error, so
        // the empty strings never reach the tool.
        var newInterpMethod = string.Empty;
        var newSmoothMethod = string.Empty;
        var newSurfaceType = string.Empty;
        var spcParams = igp.SparsePointCloudParameters;
        if (spcParams != null)
        {
          newInterpMethod = spcParams.InterpolationMethod.ToString();
          newSmoothMethod = spcParams.SmoothingMethod.ToString();
          newSurfaceType = spcParams.SurfaceType;
        }
        else
        {
          response.AddError(ArcGIS.Desktop.Drone2Map.Properties.OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
          return response;
        }
        // The 1 passed here is handed to the cell-size helper together with the DSM product type.
        double? newCellSize = OMTaskUtils.Instance.GetProcessingGsdForProjectOutput(project, ProjectProductTypeEnum.OrthorectificationDsm, 1d);
        // A missing cell size is recorded as an error and the task returns before running the tool.
        if (!newCellSize.HasValue)
        {
          response.AddError(ArcGIS.Desktop.Drone2Map.Properties.OMProcessingTasks.CouldNotEstimateCellSize);
          return response;
        }

        // The trailing "#" leaves the last tool parameter at its default.
        IReadOnlyList<string> args = Geoprocessing.MakeValueArray(inTableFile, rasterOutputFile, newCellSize.GetValueOrDefault(),
          newInterpMethod, newSmoothMethod, newSurfaceType, "#");
        var gp = new GPToolInfo(StartingMessage, "management.InterpolateFromPointCloud", ProjectWorkflowCategory.Processing,
          args, GPExecuteToolFlags.AddToHistory);
        GeoprocessingResponse gpresp = await lgp.ExecuteGPToolAsync(gp, token);
        if (gpresp.Success)
        {
          // The output is registered only if the raster's folder exists; otherwise the task
          // returns without adding an output or an error.
          if (Directory.Exists(rasterOutputFolder))
          {
            demOutput.SourceProductPath = rasterOutputFile;
            demOutput.AddProperty("ProductSource", "Solution Point Table");
            // Other files the tool wrote beside the raster are attached as auxiliary files,
            // excluding the raster itself.
            OMTaskUtils.Instance.AddFilesInFolderToSourceAuxProductOutput(demOutput, rasterOutputFolder, new List<string>(1) { rasterOutputFile });

            var outputResponse = await project.AddOutputAsync(demOutput, true, true, false, true);

            if (outputResponse.IsSuccess)
            {
              // The surface is applied only when the mosaic dataset output exists, the DSM file is
              // on disk and the mosaic path is set; otherwise the DSM is still returned as an
              // output.
              if (project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset) is OMWorkspaceMosaicDatasetOutput mdOutput
                && File.Exists(demOutput.OutputPath) && !string.IsNullOrWhiteSpace(mdOutput.OutputPath))
              {

                // A failure while applying is logged and added to the response as an error; the
                // DSM output is still returned.
                try
                {
                  //we know none of these is null b/c we just checked
                  await Drone2MapProcessingService.Instance.ApplyDSMToMosaicDatasetAsync(project, mdOutput, demOutput);
                  // Records the surface source only when applying succeeded.
                  mdOutput.AddProperty("BlockAdjustSource", "Solution Point Table");
                }
                catch (Exception ex)
                {
                  Drone2MapLogger.Error(ex, nameof(GenerateAndApplySolutionPointsDSMToMosaicDatasetTask), nameof(ExecuteAsync), ServiceContracts.ApplicationLoggerType.Main);
                  response.AddError(ArcGIS.Desktop.Drone2Map.Properties.OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
                }
              }

              response.AddOutput(demOutput);

              // Products created while adding the DSM output are also returned so later steps see
              // them.
              if (outputResponse.DerivedProductsCreated is not null)
              {
                foreach (var derivedProduct in outputResponse.DerivedProductsCreated)
                {
                  response.AddOutput(derivedProduct);
                }
              }
            }
            else
            {
              response.AddError(ArcGIS.Desktop.Drone2Map.Properties.OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
            }
          }
        }
        else
        {
          foreach (var msg in gpresp.Errors)
          {
            response.AddError(msg.Text);
          }
          // A generic message is added only when the tool reported no errors of its own, so the
          // response is never empty on failure.
          if (!response.IsError)
            response.AddError(ArcGIS.Desktop.Drone2Map.Properties.OMProcessingTasks.ThereWasAnErrorGeneratingTheDEM);
        }
      }
      else
      {
        response.AddError(ArcGIS.Desktop.Drone2Map.Properties.OMProcessingTasks.InvalidParametersSentToTask);
      }

      // Temp files are cleared and the project saved on every path that reaches here, including
      // error paths.
      Drone2MapModule.Instance.ClearTempFiles();
      project.SaveProjectFile();
      return response;
    }

    /// <summary>
    /// Never mandatory; it runs only when chosen.
    /// </summary>
    public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
    {
      return Task.FromResult(false);
    }
  }
}
