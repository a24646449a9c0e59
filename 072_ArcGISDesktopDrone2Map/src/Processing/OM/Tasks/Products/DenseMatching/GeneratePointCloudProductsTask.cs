/*
 * Base for tasks that publish the existing 3D processing LAS folder as a further product output,
 * with the concrete product type and error text supplied by subclasses. ExecuteAsync builds the
 * dependency map, and it stops with errors if any input is missing. Otherwise it creates an output
 * of ProductType whose source is the 3D LAS folder, then adds it to the project and saves. If that
 * folder is absent, the task is marked skipped instead of failed. MustRunAsync depends only on
 * whether ProductType is among the project's enabled outputs.
 */
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DenseMatching;

internal abstract class GeneratePointCloudProductsTask : OMProcessingTaskWithOutputDependencies, IOM3DProductProcessingTask
{
  private readonly List<Drone2MapLicenseLevelEnum> _supportedLicenseLevels = new()
  {
    Drone2MapLicenseLevelEnum.Advanced,
  };
  public int Product3DStepOrder => 3;
  public IReadOnlyList<Drone2MapLicenseLevelEnum> SupportedLicenseLevels => _supportedLicenseLevels;

  protected abstract ProjectProductTypeEnum ProductType { get; }
  protected abstract string ErrorGeneratingMessage { get; }

  /// <summary>
  /// Responses are tagged with this task's step and id, so callers can tell which task produced the
  /// errors, outputs or skip flag.
  /// </summary>
  protected override async Task<OMProcessingTaskResponse> ExecuteAsync(
    IOMDroneProject project,
    IOrthoMappingProcessingParameters procParams,
    string processingId,
    CancellationToken token)
  {
    // Tracks whether an output was added, so the project is saved only once and only after a
    // change.
    bool hasChange = false;
    OMProcessingTaskResponse response =
      new OMProcessingTaskResponse(ProcessingStep, ProductStep, TaskId);

    // Get the contents of the project
    if (project is LoggingAndGpSupport ls && project.ProjectOutputs != null)
    {
      OMProcessingTaskWithDependencyMap d = GenerateDependencyMap(project);

      // Missing inputs give two errors: a general message, then the missing dependencies joined
      // with commas.
      if (d.MissingDependencies.Any())
      {
        response.AddError(OMProcessingTasks.TaskIsMissingRequiredInputs);
        response.AddError(string.Join(",", d.MissingDependencies));

        return response;
      }

      // Its possible that this point cloud doesn't exist
      // if this is in editing, which is why we have to take this
      // extra special step.
      string? lasPath = d.GetOutputPathForProduct(ProjectProductTypeEnum.ProcessingLasPointCloud3D);
      // A blank path or missing folder sets IsSkipped without adding an error. For example, a
      // folder deleted during editing skips the task.
      if (!string.IsNullOrWhiteSpace(lasPath) && Directory.Exists(lasPath))
      {
        ProjectOutput output = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProductType);
        output.SourceProductPath = lasPath;

        if (await project.AddOutputAsync(output, true, false))
        {
          response.AddOutput(output);
          hasChange = true;
        }
        else
        {
          // The subclass's error text is reported when the project rejects the new output, and
          // nothing is saved.
          response.AddError(ErrorGeneratingMessage);
        }
      }
      else { response.IsSkipped = true; }

      if (hasChange)
        project.Save();
    }
    // If the project is not LoggingAndGpSupport or has null outputs, the response comes back with
    // no errors or outputs and is not marked skipped.
    return response;
  }

  /// <summary>
  /// These tasks take no options parameters and always return null.
  /// </summary>
  public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options) => null;
  /// <summary>
  /// Static lists, shared by every subclass instance: the raw and 3D point cloud tasks are
  /// required, plus the 3D LAS output type.
  /// </summary>
  private static readonly List<OMProcessingTaskId> _requireTasksForRunning = new()
  {
    OMProcessingTaskId.GenerateRawPointCloud,
    OMProcessingTaskId.Generate3DProcessingLasPointCloud
  };
  private static readonly List<ProjectProductTypeEnum> _requiredTypesForRunning = new()
  {
    ProjectProductTypeEnum.ProcessingLasPointCloud3D
  };

  public IReadOnlyList<OMProcessingTaskId> RequiredTasksForRunning => _requireTasksForRunning;
  protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning => _requiredTypesForRunning;

  /// <summary>
  /// The processor state and the presence of existing outputs are ignored, so an enabled product
  /// type always triggers a run.
  /// </summary>
  public override Task<bool> MustRunAsync(IDroneProject project, IProcessorState processorState) =>
    Task.FromResult(project.EnabledOutputProductTypes.FirstOrDefault(x => x.Type == this.ProductType) != null);
}
