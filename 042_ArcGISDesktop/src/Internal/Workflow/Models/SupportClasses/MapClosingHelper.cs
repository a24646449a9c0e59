using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Workflow.Exceptions;
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Models.Exceptions;


namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
  internal class MapClosingHelper
  {
    /// <summary>
    /// Applies the step's configured action when the map tied to a job step closes; None does
    /// nothing. It throws if the job or step cannot be resolved, after logging.
    /// </summary>
    public static async Task HandleMapCloseAsync(string mapURI, StepContinuationAction response)
    {
      if (response == StepContinuationAction.None)
        return;

      string jobID = null;
      bool markStepComplete = response == StepContinuationAction.MarkStepComplete;
      bool finishStep = response == StepContinuationAction.FinishStep;
      Job job;
      var mapLocker = WorkflowModule.Current.MapLocker;
      // With no lock the job ID stays null, so the job lookup below is expected to fail and throw.
      var mapLock = mapLocker.GetMapLockDescriptor(mapURI);
      if (mapLock != null)
      {
        jobID = mapLock.JobID;
      }
      try
      {
        //Default to the loaded path if there is no map lock
        var manager = WorkflowModule.GetManager<JobsManager>(mapLock?.Path);
        // Must match the manager's path so the executing-step lookup uses the same repository.
        string path = mapLock != null ? mapLock.Path : WorkflowModule.Path;

        job = await manager.GetJobAsync(jobID);
        if (job == null)
        {
          //Does not exist in the Job list anymore-must be deleted or association was invalid
          throw new WorkflowExecutionException(Resources.UnknownJobFinishLaunchMap);
        }

        //Step might have already been completed, e.g. in web applications
        var currentSteps = job.GetCurrentSteps().ToArray();
        // An empty current-step list means the step was already finished elsewhere, so nothing is
        // marked.
        if (currentSteps == null || currentSteps.Length < 1)
        {
          //No steps to complete
          throw new WorkflowExecutionException(Resources.UnknownStepToCompleteOperation);
        }

        //Note:  We do not synchronize our steps arrays, so there is no guarantee that the index of our current step
        //in executingSteps matches up with the order of this current steps collection
        //Therefore, we cannot assume completing currentSteps[0] is the right operation
        //Even it is unlikely and should not happen, we want to protect against corruption
        //To do this, if we have multiple current steps, we need to search for the current step
        if (currentSteps.Length > 1)
        {
          //This step corresponds to the step that we launched the execution from, so it is the step associated with the opened map
          //and should be the step we want to complete
          string selectedStep = GetSelectedStep(path, jobID);
          if (selectedStep != null)
          {
            // Narrowed to one element so that currentSteps[0] below is always the step the map was
            // launched from.
            currentSteps = new string[] { selectedStep };
          }
          else
          {
            //Failed to find the executingstep - this should be a corrupt state and is an error
            //We do not even know what step the execution was launched from - do not try to mark anything complete
            throw new WorkflowExecutionException(Resources.UnknownStepToCompleteOperation);
          }
        }

        //Mark the current step complete if the map was closed and response is true
        //This response enum is based on setting in the step configuration XML, where it is configured
        //via CompleteOnMapClose property (default is true currently)
        if (markStepComplete)
        {
          Logger.Log(()=>{return "Marking current step complete";});
          // Split execution is finished before completing, so completion never runs on a step
          // still marked as executing.
          await job.FinishSplitExecutionStepAsync(currentSteps[0], new string[] { });
          await job.CompleteStepAsync(currentSteps[0]);
        }
        else if (finishStep)
        {
          Logger.Log(()=>{return "Suspend current step";});
          await job.FinishSplitExecutionStepAsync(currentSteps[0], new string[] { });
        }
      }
      catch(Exception e)
      {
        if (markStepComplete)
        {
          Logger.Log(()=>{return "Failed to mark step complete, " + e?.ToString();});
        }
        else if (finishStep)
        {
          Logger.Log(()=>{return "Failed to suspend step, " + e?.ToString();});
        }
        // Rethrow keeps the original stack trace for the caller after logging.
        throw;
      }
      finally
      {
        // Released whether the step action succeeded or threw.
        if (mapLock != null)
          mapLocker.UnlockMap(mapURI);
      }
    }

    private static string GetSelectedStep(string path, string jobID)
    {
      // Null when the job has no executing step recorded, which the caller treats as an error.
      String stepID;
      var executingJobs = WorkflowModule.GetExecutingJobs(path);
      executingJobs.TryGetValue(jobID, out stepID);
      return stepID;
    }
  }
}
