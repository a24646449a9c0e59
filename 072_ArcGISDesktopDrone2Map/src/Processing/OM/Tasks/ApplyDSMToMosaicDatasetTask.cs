using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Services;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
  /// <summary>
  /// Applies an existing DSM to the workspace mosaic dataset without generating a surface.
  /// </summary>
  class ApplyDSMToMosaicDatasetTask : OMProcessingTask,
    IOMAdjustImagesProcessingTask, IDrone2MapProcessingTask, ICanRunStatelessProcessingTask
  {
    /// <summary>
    /// Identification of the task
    /// </summary>
    public override OMProcessingTaskId TaskId => OMProcessingTaskId.ApplyDSMToMosaicDataset;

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
      IOMDroneProject project, IProcessorState processorState, string processingId, System.Threading.CancellationToken token)
    {
      OMProcessingTaskResponse res = new OMProcessingTaskResponse(OMTaskUtils.Instance.GetProcessingStepFromTask(this), this.ProductStep, this.TaskId);

      // A DSM product is preferred; otherwise an orthorectification DSM is used only if it was
      // tagged as coming from a DSM.
      var dsmOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Dsm) as RasterOutput;
      if (dsmOutput == null)
      {
        var orthoDSM = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OrthorectificationDsm);
        if (orthoDSM != null &&
            orthoDSM.Properties.TryGetValue("ProductSource", out object productSource) &&
            productSource?.ToString() == "DSM")
        {
          dsmOutput = orthoDSM as RasterOutput;
        }
      }

      //Apply this tif to the MosaicDataset
      if (project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset) is OMWorkspaceMosaicDatasetOutput mdOutput && dsmOutput != null
                && System.IO.File.Exists(dsmOutput.OutputPath) && !string.IsNullOrWhiteSpace(mdOutput.OutputPath))
      {
        {
          try
          {
            //we know none of these is null b/c we just checked
            await Drone2MapProcessingService.Instance.ApplyDSMToMosaicDatasetAsync(project, mdOutput, dsmOutput);
            // Set only when applying succeeded.
            mdOutput.AddProperty("BlockAdjustSource", "DenseDSM");
          }
          catch (Exception ex)
          {
            // An apply failure is reported in the response as well as logged.
            res.AddError(ex.Message);
            Drone2MapLogger.Error(ex, nameof(GenerateAndApplySolutionPointsToMosaicDatasetTask), nameof(ExecuteAsync), ServiceContracts.ApplicationLoggerType.Main);
          }
        }
      }

      project.SaveProjectFile();
      return res;
    }
    /// <summary>
    /// Matches the choice of DSM in ExecuteAsync, so the task only runs when it would find a
    /// surface.
    /// </summary>
    public async override Task<bool> CanRunAsync(IDroneProject project, IProcessorState processorState)
    {
      if (await base.CanRunAsync(project, processorState))
      {
        if (project.ProjectOutputs.Any(x => x.Type == ProjectProductTypeEnum.Dsm))
        {
          return true;
        }

        var orthoDSM = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OrthorectificationDsm);
        if (orthoDSM != null &&
            orthoDSM.Properties.TryGetValue("ProductSource", out object productSource) &&
            productSource?.ToString() == "DSM")
          return true;
      }
      return false;
    }

    public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
    {
      return Task.FromResult(false);
    }

    /// <summary>
    /// The project-only check always returns true; the input check is in the overload taking a
    /// processor state.
    /// </summary>
    public Task<bool> CanRunAsync(IDroneProject project) => Task.FromResult(true);
  }
}
