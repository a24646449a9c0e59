using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
  /// <summary>
  /// Builds the DSM from the sparse point cloud through the base interpolation task, then applies
  /// it to the workspace mosaic dataset.
  /// </summary>
  class GenerateAndApplySolutionPointsToMosaicDatasetTask : DynamicMosaicInterpolateFromPointCloudTask,
    ICanRunStatelessProcessingTask, ISurfaceReconStepTask, IDrone2MapProcessingTask
  {
    private static readonly IReadOnlyList<ProjectProductTypeEnum> _requiredTypesForRunning = 
      new List<ProjectProductTypeEnum>
      {
        ProjectProductTypeEnum.SparsePointCloud,
        ProjectProductTypeEnum.OMWorkspaceMosaicDataset
      };
    /// <summary>
    /// Identification of the task
    /// </summary>
    public override OMProcessingTaskId TaskId => OMProcessingTaskId.GenerateAndApplySparsePointCloudToMosaicDataset;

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


    public int SurfaceReconTaskOrder => OMTaskUtils.Instance.GetSurfaceReconstructionProcessingPosition(this);

    /// <inheritdoc/>
    public override ProjectProductTypeEnum PointCloudSource => ProjectProductTypeEnum.SparsePointCloud;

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

    /// <inheritdoc/>
    protected override CloudGpParameters GetCloudGpParameters(IOrthoMappingProcessingParameters parms)
    {
      // Returns null when the parameters are of another type or lack sparse point cloud settings.
      if (parms is GenerateDsmParameters spOptions && spOptions.SparsePointCloudParameters is { } dynSpOptions)
      {
        return new CloudGpParameters
        {
          SurfaceType = dynSpOptions.SurfaceType,
          InterpolationMethod = dynSpOptions.InterpolationMethod.ToString(),
          SmoothingMethod = dynSpOptions.SmoothingMethod.ToString()
        };
      }
      return null;
    }
    /// <summary>
    /// Gets a value indicating if this task can run based on input data from project alone
    /// </summary>
    /// <param name="project">the project</param>
    /// <returns>true if it can run, false,  otherwise</returns>
    public Task<bool> CanRunAsync(IDroneProject project) => CanRunAsync(project, EmptyProcessorState.Instance);

    /// <inheritdoc/>
    protected override string GetOutputTiffPath(IOMDroneProject project, IProjectOutput output)
    {
      // An empty path means no output path could be produced for this output.
      if (project != null && output is OrthorectificationDsmOutput projOutput)
      {
        // Return the output path
        return DSMToMosaicDatasetSupport.GetBlockAdjustmentDSMOutputPath(project, projOutput);
      }
      return string.Empty;
    }

    /// <inheritdoc/>
    protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOrthoMappingProcessingParameters procParams, IOMDroneProject project, IProcessorState processorState, string processingId, System.Threading.CancellationToken token)
    {
      // Removes the earlier block-adjustment surface before the base task writes a new one at the
      // same path.
      await DSMToMosaicDatasetSupport.RemoveExistingBlockAdjustmentDSMAsync(project);
      
      // The base result is returned; the steps below add an error to it when applying fails.
      OMProcessingTaskResponse res = await base.ExecuteAsync(procParams, project, processorState, processingId, token);

      // Takes the first orthorectification DSM in the project, which is tagged as coming from the
      // sparse point cloud.
      var dsmOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OrthorectificationDsm) as OrthorectificationDsmOutput;
      dsmOutput?.AddProperty("ProductSource", "SparsePointCloud");

      //Apply this tif to the MosaicDataset
      if (project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset) is OMWorkspaceMosaicDatasetOutput mdOutput && dsmOutput != null
                && System.IO.File.Exists(dsmOutput.OutputPath) && !string.IsNullOrWhiteSpace(mdOutput.OutputPath))
      {
        {
          // Failures are logged and reported in the task result.
          try
          {
            await Drone2MapProcessingService.Instance.ApplyDSMToMosaicDatasetAsync(project, mdOutput, dsmOutput);
            // Records the surface source only when applying succeeded.
            mdOutput.AddProperty("BlockAdjustSource", "SparsePointCloud");
          }
          catch (Exception ex)
          {
            res.AddError(ex.Message);
            Drone2MapLogger.Error(ex, nameof(GenerateAndApplySolutionPointsToMosaicDatasetTask), nameof(ExecuteAsync), ServiceContracts.ApplicationLoggerType.Main);
          }
        }
      }
      // Saved on every run, whether or not the surface was applied.
      project.SaveProjectFile();

      return res;
    }
    public async   override Task<bool> CanRunAsync(IDroneProject project, IProcessorState processorState)
    {
      return await base.CanRunAsync(project, processorState);
    }

    public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processor)
    {
      return Task.FromResult(false);
    }

    /// <summary>
    /// The product type for the output model layer
    /// </summary>
    public override ProjectProductTypeEnum OutputProductType => ProjectProductTypeEnum.OrthorectificationDsm;
  }
}
