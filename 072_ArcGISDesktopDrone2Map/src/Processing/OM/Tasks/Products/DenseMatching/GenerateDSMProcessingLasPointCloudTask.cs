using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DenseMatching
{
  /// <summary>
  /// Builds the DSM processing LAS point cloud from the raw dense cloud, which the DSM, DTM and DSM
  /// mesh tasks work from.
  /// </summary>
  internal class GenerateDSMProcessingLasPointCloudTask : GenerateProcessingLasPointCloudTask, IOM2DProductProcessingTask
  {
    internal GenerateDSMProcessingLasPointCloudTask()
    {
      _requiredTasksForRunning.Add(OMProcessingTaskId.GenerateRawPointCloud);
      _requiredTypesForRunning.Add(ProjectProductTypeEnum.RawPointCloud);
    }

    public override OMProcessingTaskId TaskId => OMProcessingTaskId.GenerateDSMProcessingLasPointCloud;

    public override OMProcessingStepEnum ProcessingStep => OMProcessingStepEnum.Products2d;

    public override OMProductStepEnum ProductStep => OMProductStepEnum.Dsm;

    public override ServiceContracts.SurePointCloudType ProductType => ServiceContracts.SurePointCloudType.Dsm;

    public override string GetPointCloudFolder(IOMDroneProject omdp, OMLasOutput lasOutput) =>
      Path.Combine(omdp?.ProjectOutputs?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMSurfaceReconstruction)?.OutputPath ?? string.Empty, "Results", "DSM", "Point_Cloud");

    public override ProjectProductTypeEnum OutputProductType => ProjectProductTypeEnum.ProcessingLasPointCloudDSM;

    public override string StartingMessage => OMProcessingTasks.GeneratingDensePointCloud;

    public override string FailedMessage => OMProcessingTasks.GeneratingDensePointCloudFailed;

    public override string CompletedMessage => OMProcessingTasks.GeneratedDensePointCloud;

    /// <summary>
    /// Runs first among the 2D product steps: the DSM from the surface reconstruction uses order 2.
    /// </summary>
    public int Product2DStepOrder => 1;

    public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options) =>
      options?.GenerateDSMPointCloudParameters;

    /// <summary>
    /// Runs when 2D products are wanted and the DSM processing cloud is missing or holds no LAS files.
    /// </summary>
    public override async Task<bool> MustRunAsync(IDroneProject project, IProcessorState processorState)
    {
      if (await base.MustRunAsync(project, processorState))
        return true;
      var output = project?.ProjectOutputs?.FirstOrDefault(x => x.Type == OutputProductType);
      return OutputProductUtils.Instance.ProjectWillGenerate2DProducts(project) &&
        (!Directory.Exists(output?.OutputPath) || !FileUtils.Instance.GetLasAndLazFilesInFolder(output.OutputPath).Any());
    }
  }
}
