using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products.DenseMatching;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Product.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using WorkspaceEngine = ArcGIS.Desktop.Drone2Map.Processing.OM.WorkspaceEngineInterface;
using static ArcGIS.Desktop.Drone2Map.Product.OutputProductUtils;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DenseMatching;

//task to generate the rawpointcloud for the mission
internal class GenerateRawLasPointCloudTask : GenerateProcessingLasPointCloudTask, IDenseMatchingTask, IClearProcessingStatesOnChangesMadeTask, IListenForSUREStepChange, IEnforceGigapixelLimit, ITriggerCancelProcessingTask
{
  /// <summary>
  /// Fatal on failure: later dense matching and product steps depend on the raw cloud.
  /// </summary>
  public int DenseMatchingStepOrder => 4;
  public override bool FatalOnFail => true;

  public override OMProcessingTaskId TaskId => OMProcessingTaskId.GenerateRawPointCloud;
  public override OMProcessingStepEnum ProcessingStep => OMProcessingStepEnum.DenseMatching;
  public override OMProductStepEnum ProductStep => OMProductStepEnum.NonProduct;
  public override ServiceContracts.SurePointCloudType ProductType => ServiceContracts.SurePointCloudType.Raw;
  public override string GetPointCloudFolder(IOMDroneProject omdp, OMLasOutput lasOutput)
  {   //this the folder to save output las file of rawpointcloud 
    // The raw cloud lives under the surface reconstruction output in Internal/Point_Cloud_Raw;
    // with no such output the path becomes relative, starting at "Internal".
    return Path.Combine(omdp?.ProjectOutputs?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMSurfaceReconstruction)?.OutputPath ?? string.Empty, "Internal", "Point_Cloud_Raw");
  }
  public override ProjectProductTypeEnum OutputProductType => ProjectProductTypeEnum.RawPointCloud;
  public override string StartingMessage => OMProcessingTasks.PreparingDenseMatching;
  public override string FailedMessage => OMProcessingTasks.GeneratingDensePointCloudFailed;
  public override string CompletedMessage => OMProcessingTasks.GeneratedDensePointCloud;

  /// <summary>
  /// Regenerating the raw cloud invalidates the processing states of the DSM and 3D point cloud
  /// tasks derived from it.
  /// </summary>
  private static readonly List<OMProcessingTaskId> _clearStatesOnChangesMade = new()
  {
    OMProcessingTaskId.GenerateDSMProcessingLasPointCloud,
    OMProcessingTaskId.Generate3DProcessingLasPointCloud,
  };

  private static readonly List<ProjectProductTypeEnum> _removeOutputsWhenPostProcessing = new()
  {
    ProjectProductTypeEnum.ProcessingLasPointCloud3D,
    ProjectProductTypeEnum.ProcessingLasPointCloudDSM
  };

  public IReadOnlyList<OMProcessingTaskId> ClearStates => _clearStatesOnChangesMade;

  public override async Task<bool> MustRunAsync(IDroneProject project, IProcessorState processorState)
  {
    // produce pointcloud if it doesn't exist, or if we must run
    if (await base.MustRunAsync(project, processorState))
      return true;

    // produce pointcloud if "prerequisite" point cloud is missing
    IProjectOutput? rawPointCloudOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.RawPointCloud);
    // A raw cloud counts as existing only when its folder exists and holds at least one file.
    bool rawPointCloudExist = Directory.Exists(rawPointCloudOutput?.OutputPath) && Directory.GetFiles(rawPointCloudOutput!.OutputPath).Any();

    // determine base dependency on dependency (3D point cloud missing requires raw point cloud)
    bool generating3DPointCloud = OutputProductUtils.Instance.ProjectWillGenerate3DProducts(project);
    bool generatingDsmPointCloud = OutputProductUtils.Instance.ProjectWillGenerate2DProducts(project);

    if (generating3DPointCloud)
    {
      IProjectOutput? pointCloud3DOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ProcessingLasPointCloud3D);

      // A missing or empty 3D processing cloud forces a run only when the raw cloud is also
      // missing; an existing raw cloud is enough to rebuild it downstream.
      if (!Directory.Exists(pointCloud3DOutput?.OutputPath) || !Directory.GetFiles(pointCloud3DOutput!.OutputPath).Any())
        return !rawPointCloudExist;
    }

    if (generatingDsmPointCloud)
    {
      IProjectOutput? pointCloudDSMOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ProcessingLasPointCloudDSM);

      if (!Directory.Exists(pointCloudDSMOutput?.OutputPath) || !Directory.GetFiles(pointCloudDSMOutput!.OutputPath).Any())
        return !rawPointCloudExist;
    }

    // Reached when every needed derived cloud exists or none is needed.
    return false;
  }

  protected override async Task PostProcessPointCloud(IOMDroneProject? project, IDenseMatchingProductParameters parms, OMLasOutput lasOutput, string pointCloudFolder, OMProcessingTaskResponse response)
  {
    if (project is not null)
    {
      //call the base one to do the works first before doing post processing work
      await base.PostProcessPointCloud(project, parms, lasOutput, pointCloudFolder, response);
      
      //use this boolean to decide whether or not it needs to save to the project again since the previous save occurs in the base post process method
      bool needSave = false;

      // Remove processing point cloud outputs that are no longer valid,if it fails to do so ,ignore and move on
      var outputsToRemove = project.ProjectOutputs.Where(x=>_removeOutputsWhenPostProcessing.Contains(x.Type)).ToList();
      foreach (var outputToRemove in outputsToRemove)
      {
        try
        {
          // Derived processing clouds are stale after a new raw cloud; removal failures are
          // ignored so post processing still finishes.
          await project.RemoveOutputAsync(outputToRemove,false,true);
          needSave = true;
        }
        catch { }
      }

      //to set pendingclear to true for gennerating ortho tile after the updates of pointcloud
      IProjectOutput? mosaicOutput = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.SUREOrthoTileMosaicDataset);
      if (mosaicOutput is not null)
      {
        try
        {
          // Flags the ortho tile mosaic dataset to be cleared so ortho tiles are regenerated from
          // the updated point cloud.
          mosaicOutput.AddProperty(MosaicDatasetOutputProperties.PendingClear, true);
          needSave = true;
        }
        catch { }
      }
      // Saved again only if something changed, since the base post process already saved the
      // project.
      if (needSave)
        project.Save();
    }
  }

  public override IOrthoMappingProcessingParameters GetParametersFromOptions(OMProcessingOptions options) =>
    options?.GenerateRawPointCloudParameters;

  protected override async Task<OMProcessingTaskResponse> ExecuteAsync(
    IOMDroneProject project,
    IOrthoMappingProcessingParameters procParams,
    string processingId,
    CancellationToken token)
  {
    OMProcessingTaskResponse res = await base.ExecuteAsync(project, procParams, processingId, token);
    if (res.IsError)
    {
      // On failure, checks whether the project area extends beyond the solution points and logs a
      // warning, as that is a likely cause; the response is returned unchanged.
      if (project is not null && await QueuedTask.Run(async () => await OMTaskUtils.Instance.DoesProjectAreaExistOutsideOfSolutionPoints(project)))
      {
        project.Log(ProcessingStrings.ProcessingAreaOutsideAdjustmentAreaPleaseCheck, ProjectWorkflowCategory.Processing, ProjectLogLevel.Basic, MessageType.Warn);
      }
    }
    return res;
  }

  protected override async Task OnBeforeRunAsync(
  IOMDroneProject project,
  IOrthoMappingProcessingParameters procParams,
  string processingId,
  CancellationToken token)
  {//clear the surface reconstruction folder before running
    // Clearing happens before the base setup so the run starts with an empty surface
    // reconstruction folder.
    if (project?.ProjectOutputs?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMSurfaceReconstruction) is OMSurfaceReconstructionOutput s)
      await project.ClearSurfaceReconFolderAsync(s);

    await base.OnBeforeRunAsync(project, procParams, processingId, token);
  }

  #region IListenForSUREStepChange implementation
  //the list to store the steps already responded to (already sent to the logging panel)
  private readonly List<string> _stepsListenedTo = new();

  //the list of steps to listen for from the sure tools
  public IReadOnlyList<string> SUREStepsToListenFor { get; } = new List<string>()
  {
    "Analysis",
    "Triangulation Model",
    "SURE"
  };
  //responding to the update of progress "position" and the current "ProgressStatus" to indicating whether or not the step has already been responded to and sent to the logging panel
  public void OnStep(double pos, string step)
  {
    //is current "step" within the listed steps and have we already respond and send to logging panel before
    if (SUREStepsToListenFor.Contains(step) && !_stepsListenedTo.Contains(step))
    {
      //message to be displayed on logging panel
      string waitingText = OMProcessingTasks.GeneratingDensePointCloud;
      // Steps other than these two, such as "SURE", keep the generic dense point cloud message.
      if (step == "Analysis")
        waitingText = OMProcessingTasks.DenseAnalysis;
      else if (step == "Triangulation Model")
        waitingText = OMProcessingTasks.TriangulationModel;

      DroneProjectMessagingEvent.Publish(new DroneProcessingStatusUpdateEventArgs(waitingText, MessagingIconTypeEnum.Tool, ProjectWorkflowCategory.Processing, MessageType.Info));
      // Each listed step is published once per task instance, even if progress reports it
      // repeatedly.
      _stepsListenedTo.Add(step);
    }
  }
 
  /// <summary>
  /// Listening stops once all three steps have been published; duplicates cannot inflate the count
  /// because of the check above.
  /// </summary>
  public bool ListenForStepChanges => _stepsListenedTo.Count != SUREStepsToListenFor.Count;
  #endregion

  #region ITriggerCancelProcessingTask implementation
  public Task<bool> ShouldCancelProcessingAsync(IDroneProject project, IProcessorState processorState)
  {
    // Runs on the queued task thread, which the area check relies on.
    return QueuedTask.Run(() =>
    {
      return ShouldCancelProcessingInternalAsync(project, processorState);
    });
  }

  private async Task<bool> ShouldCancelProcessingInternalAsync(IDroneProject project, IProcessorState processorState)
  {
    // Batch mode never prompts, so processing is never cancelled here.
    if (Drone2MapModule.Instance.D2MService.CurrentD2MBatchProject != null) //if in batch mode, not promting the user
      return false;

    if (project != null && processorState?.ProcessingTaskResponses is not null)
    {
      // The prompt is shown only when neither camera model estimation nor refinement ran in this
      // processing session.
      if (processorState.ProcessingTaskResponses.FirstOrDefault(x => x is OMProcessingTaskResponse resp && resp.ExecutedTaskId is OMProcessingTaskId.EstimateCameraModel or OMProcessingTaskId.RefineCameraModel) is null)
      {
        if (await OMTaskUtils.Instance.DoesProjectAreaExistOutsideOfSolutionPoints(project as IOMDroneProject))
        {
          MessageBoxResult result = DialogManager.ShowMessageBox(
            ProcessingStrings.YourProjectAreaIsOutsideOfAdjustmentAreaContinueQuestion,
            Strings.Processing,
            MessageBoxButton.YesNo,
            MessageBoxImage.Question);

          // Choosing No cancels processing; Yes, or an area inside the adjustment area, lets it
          // continue.
          if (result == MessageBoxResult.No)
            return true;
        }
      }
    }
    return false;
  }
  #endregion
}
