/*
 * Produces the DSM from the interpolated dense-matching point cloud by adding a gate in front of
 * the base class ExecuteAsync, which does the interpolation itself. The gate lets the run go ahead
 * when DSM is an enabled output product, or when the dense point cloud parameters set
 * ForceGeneration. Otherwise it returns a response holding one error and never calls the base. The
 * fixed properties place the task at the DSM step of the 2D products stage.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DenseMatching
{
  internal partial class GenerateDsmFromDenseMatchingInterpolatedPointCloudTask : DenseMatchingInterpolateFromPointCloudTask, IRemoveMapProductLayersBeforeRun, IOM2DProductProcessingTask
  {
    /// <summary>
    /// The surface-reconstruction DSM task uses the same value, 2, and the DTM-from-DSM task uses
    /// 3.
    /// </summary>
    public int Product2DStepOrder => 2;

    public override ProjectProductTypeEnum OutputProductType => ProjectProductTypeEnum.Dsm;
    public override OMProcessingTaskId TaskId => OMProcessingTaskId.DsmFromDenseMatchingInterpolatedPointCloud;
    public override OMProcessingStepEnum ProcessingStep => OMProcessingStepEnum.Products2d;
    public override OMProductStepEnum ProductStep => OMProductStepEnum.Dsm;
    public override string StartingMessage => OMProcessingTasks.GeneratingDsm;
    public override string FailedMessage => OMProcessingTasks.GeneratingDsmFailed;
    public override string CompletedMessage => OMProcessingTasks.GeneratedDsm;

    public override IOrthoMappingProcessingParameters GetParametersFromOptions(Project.Options.OM.Model.OMProcessingOptions options)
      => options?.GenerateDsmParameters;

    protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOMDroneProject project, IOrthoMappingProcessingParameters procParams, string processingId, CancellationToken token)
    {
      // True only when a DSM entry is in the project's enabled output products.
      bool dsmEnabled = project.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.Dsm) != null;
      bool forceDsmGeneration = false;
      // ForceGeneration is read only when both type checks pass. Any other parameter shape leaves
      // forcing off, so the enabled-products list alone decides.
      if (procParams is GenerateDsmParameters parm)
      {
        if (parm.DensePointCloudParameters is GenerateDenseMatchingDsmParameters pcParm)
        {
          forceDsmGeneration = pcParm.ForceGeneration;
        }
      }

      // Example: with DSM not enabled and ForceGeneration false, the response carries this step,
      // product step and task id plus one error, and the base interpolation never starts.
      if (!forceDsmGeneration && !dsmEnabled)
      {
        OMProcessingTaskResponse response = new OMProcessingTaskResponse(ProcessingStep, ProductStep, TaskId);
        response.AddError(OMProcessingTasks.ProjectDoesNotRequireDsmGeneration);
        return response;
      }
      var baseResult = await base.ExecuteAsync(project, procParams, processingId, token);
      return baseResult;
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
