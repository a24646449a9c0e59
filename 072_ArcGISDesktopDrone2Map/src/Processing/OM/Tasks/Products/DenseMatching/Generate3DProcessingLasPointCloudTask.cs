/*
 * Builds the 3D LAS point cloud from the raw point cloud and writes it into the
 * Results/Point_Cloud folder of the project's surface reconstruction output. The inherited point
 * cloud task does the work, and this class supplies its task id, step, SURE point cloud type,
 * messages, parameters and output folder. The constructor makes the raw point cloud task and its
 * RawPointCloud output prerequisites. MustRunAsync adds one case to the base check: a rerun when
 * 3D products are planned but the 3D output holds no LAS or LAZ files.
 */
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products.DenseMatching;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.FileSystem;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DenseMatching
{
  internal class Generate3DProcessingLasPointCloudTask : GenerateProcessingLasPointCloudTask, IOM3DProductProcessingTask
  {
    /// <summary>
    /// Only the Advanced license level is listed, so this task is tied to that level alone.
    /// </summary>
    private readonly List<Drone2MapLicenseLevelEnum> _supportedLicenseLevels = new()
    {
      Drone2MapLicenseLevelEnum.Advanced,
    };
    internal Generate3DProcessingLasPointCloudTask()
    {
      // Adds to the inherited prerequisite lists so that this task depends on the raw point cloud
      // task and on the RawPointCloud output it produces.
      _requiredTasksForRunning.Add(OMProcessingTaskId.GenerateRawPointCloud);
      _requiredTypesForRunning.Add(ProjectProductTypeEnum.RawPointCloud);
    }

    public IReadOnlyList<Drone2MapLicenseLevelEnum> SupportedLicenseLevels => _supportedLicenseLevels;

    public override OMProcessingTaskId TaskId => OMProcessingTaskId.Generate3DProcessingLasPointCloud;

    public override OMProcessingStepEnum ProcessingStep => OMProcessingStepEnum.Products3d;

    public override OMProductStepEnum ProductStep => OMProductStepEnum.PointCloud;

    public override ServiceContracts.SurePointCloudType ProductType => ServiceContracts.SurePointCloudType.ThreeD;

    /// <summary>
    /// If the project, its outputs or the OMSurfaceReconstruction output is missing, the empty
    /// fallback gives the relative path Results\Point_Cloud instead of null.
    /// </summary>
    public override string GetPointCloudFolder(IOMDroneProject omdp, OMLasOutput lasOutput) =>
      System.IO.Path.Combine(omdp?.ProjectOutputs?.FirstOrDefault(x=>x.Type == ProjectProductTypeEnum.OMSurfaceReconstruction)?.OutputPath??string.Empty, "Results", "Point_Cloud");

    public override ProjectProductTypeEnum OutputProductType => ProjectProductTypeEnum.ProcessingLasPointCloud3D;

    public override string StartingMessage => OMProcessingTasks.Generating3DPointCloud;

    public override string FailedMessage => OMProcessingTasks.Generating3DPointCloudFailed;
    public override string CompletedMessage => OMProcessingTasks.Generated3DPointCloud;

    /// <summary>
    /// Set to 1, which is lower than the order of 3 used by the point cloud product tasks that read
    /// this task's output.
    /// </summary>
    public int Product3DStepOrder => 1;

    public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options) =>
      options?.Generate3DPointCloudParameters;

    public override async Task<bool> MustRunAsync(IDroneProject project, IProcessorState processorState)
    {
      // produce pointcloud if it doesn't exist, or if we must run
      if (await base.MustRunAsync(project, processorState))
        return true;

      // produce pointcloud if the 3D point cloud is missing
      IProjectOutput? outputRawPointCloud = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ProcessingLasPointCloud3D);

      // The missing-folder check applies only when 3D products will be generated; otherwise a
      // missing 3D cloud does not force a run.
      if (OutputProductUtils.Instance.ProjectWillGenerate3DProducts(project))
      {
        // The checks short-circuit, so the directory test and the file search are reached only
        // with a non-blank path. For example, an existing folder with no .las or .laz files still
        // returns true.
        if (string.IsNullOrWhiteSpace(outputRawPointCloud?.OutputPath) ||
                    !Directory.Exists(outputRawPointCloud!.OutputPath) ||
                    !FileUtils.Instance.GetLasAndLazFilesInFolder(outputRawPointCloud!.OutputPath).Any())
          return true;
      }
      return false;
    }
  }
}
