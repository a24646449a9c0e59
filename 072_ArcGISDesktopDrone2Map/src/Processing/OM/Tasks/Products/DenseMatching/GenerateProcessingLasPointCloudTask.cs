using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products.DenseMatching;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Services;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DenseMatching
{
  /// <summary>
  /// Base of the dense matching's LAS point cloud tasks: the surface reconstruction (run by the
  /// engine through the processing service) writes the point cloud of the task's ProductType into
  /// the task's folder, which comes into the project as the task's output.
  /// </summary>
  internal abstract class GenerateProcessingLasPointCloudTask : OMProcessingTaskWithOutputDependencies, IHasRequiredTasks, ISUREProductTask, ISurfaceReconProjectFolderTask
  {
    protected readonly List<OMProcessingTaskId> _requiredTasksForRunning = new();
    protected readonly List<ProjectProductTypeEnum> _requiredTypesForRunning = new();

    public abstract ServiceContracts.SurePointCloudType ProductType { get; }

    public abstract ProjectProductTypeEnum OutputProductType { get; }

    /// <summary>
    /// The folder that the engine writes the point cloud's LAS files to.
    /// </summary>
    public abstract string GetPointCloudFolder(IOMDroneProject omdp, OMLasOutput lasOutput);

    public IReadOnlyList<OMProcessingTaskId> RequiredTasksForRunning => _requiredTasksForRunning;

    protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning => _requiredTypesForRunning;

    /// <summary>
    /// The first cloud of the chain (made from no other task's cloud) runs when the project has
    /// none; the clouds made from it decide by the products that need them (their overrides), and
    /// are removed when it is made again.
    /// </summary>
    public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processorState)
    {
      return Task.FromResult(_requiredTasksForRunning.Count == 0 && project?.ProjectOutputs?.Any(x => x.Type == OutputProductType) != true);
    }

    protected override async Task<OMProcessingTaskResponse> ExecuteAsync(IOMDroneProject project, IOrthoMappingProcessingParameters procParams, string processingId, CancellationToken token)
    {
      var response = new OMProcessingTaskResponse(ProcessingStep, ProductStep, TaskId);
      if (project?.ProjectOutputs == null || procParams is not IDenseMatchingProductParameters parms ||
          Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(OutputProductType) is not OMLasOutput lasOutput)
      {
        response.AddError(OMProcessingTasks.InvalidParametersSentToTask);
        return response;
      }

      var dependencyMap = GenerateDependencyMap(project);
      if (dependencyMap.MissingDependencies.Any())
      {
        response.AddError(OMProcessingTasks.TaskIsMissingRequiredInputs);
        response.AddError(string.Join(",", dependencyMap.MissingDependencies));
        return response;
      }

      // The raw cloud is made from the adjusted images; the others from the raw cloud, with the
      // orientations and spatial reference files that its run wrote.
      bool isRaw = ProductType == ServiceContracts.SurePointCloudType.Raw;
      var prepared = isRaw ? null : await OMTaskUtils.Instance.PrepareDenseMatchingTaskAsync(project);
      var gsd = OMTaskUtils.Instance.GetProcessingGsdForProjectOutput(project, ProjectProductTypeEnum.Orthomosaic);
      if (!gsd.HasValue || (!isRaw && (prepared == null || !File.Exists(prepared.Item1) || !File.Exists(prepared.Item2))))
      {
        response.AddError(OMProcessingTasks.TaskIsMissingRequiredInputs);
        return response;
      }

      // The surface reconstruction folder (the engine's working folder) comes into the project with
      // the first run.
      if (!project.ProjectOutputs.Any(x => x.Type == ProjectProductTypeEnum.OMSurfaceReconstruction))
      {
        var surfaceRecon = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.OMSurfaceReconstruction);
        surfaceRecon.SourceProductPath = project.SurfaceReconProjectDirectory;
        await project.AddOutputAsync(surfaceRecon, true, false);
      }
      string pointCloudFolder = GetPointCloudFolder(project, lasOutput);
      var pParams = new ServiceContracts.SureProcessingParameters
      {
        Quality = string.Empty,
        LasFolder = isRaw ? pointCloudFolder : dependencyMap.GetOutputPathForProduct(ProjectProductTypeEnum.RawPointCloud),
        CloudType = ProductType,
        Gsd = gsd.Value,
        OrientationFile = prepared?.Item1 ?? string.Empty,
        Scenario = "DEFAULT",
        SpatialReferenceFile = prepared?.Item2 ?? string.Empty,
        SurfaceReconFolder = project.SurfaceReconProjectDirectory,
        UseGPU = OMTaskUtils.Instance.UseGPU(project)
      };

      var result = Drone2MapProcessingService.Instance.GenerateSUREPointCloud(this, pParams);
      if (result == null || !result.GetSuccess())
      {
        response.AddError(result?.GetResponse() ?? FailedMessage);
        return response;
      }
      if (!Directory.Exists(pointCloudFolder) || !FileUtils.Instance.GetLasAndLazFilesInFolder(pointCloudFolder).Any())
      {
        response.AddError(FailedMessage);
        return response;
      }
      if (isRaw)
      {
        lasOutput.AddProperty(OMLasOutput.OrientationsPath, result.GetOrientationFile());
        lasOutput.AddProperty(OMLasOutput.SRSPath, result.GetSpatialReferenceFile());
      }

      // The products made from the cloud are tagged with the run it came from (CloudSourceProcId).
      lasOutput.AddProperty("ProcId", processingId);
      await PostProcessPointCloud(project, parms, lasOutput, pointCloudFolder, response);
      return response;
    }

    /// <summary>
    /// Brings the point cloud's folder into the project as the task's output and saves the project.
    /// </summary>
    protected virtual async Task PostProcessPointCloud(IOMDroneProject project, IDenseMatchingProductParameters parms, OMLasOutput lasOutput, string pointCloudFolder, OMProcessingTaskResponse response)
    {
      if (project == null)
        return;

      lasOutput.SourceProductPath = pointCloudFolder;
      if (await project.AddOutputAsync(lasOutput, true, false))
        response.AddOutput(lasOutput);
      else
        response.AddError(FailedMessage);
      project.Save();
    }
  }
}
