/*
 * Stops or finishes a job's step, preferring the job card open in the workflow pane when one
 * matches the job. Without such a card the step executor is tried first. Only when the executor
 * returns false is the jobs manager called on a background task with a one-item step list.
 */
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
   internal class StepHelper
   {
      internal static async Task StopStep(string jobId, string stepId)
      {
         // GetJobCard returns null when the pane is missing, no card matches, or the lookup
         // throws, and any of these sends control to the executor path.
         var jobCardViewModel = GetJobCard(jobId);
         if (jobCardViewModel != null)
         {
            await jobCardViewModel.StopStep(stepId);
         }
         else
         {
            // Stopping passes an empty comment to the executor.
            if (!await WorkflowClientModule.StepExecutor.StopStep(jobId, stepId, ""))
            {
               await ArcGIS.Desktop.Internal.Workflow.Client.Utilities.WorkflowBackgroundTask.Run(
                  () => ((IJobsManager)WorkflowClientModule.JobsManagerInternal).StopSteps(jobId, new List<string> { stepId }), 
                  BackgroundProgressor.None, 
                  TaskContinuationOptions.None);
            }
         }
      }

      internal static async Task FinishStep(string jobId, string stepId, string comment = "")
      {
         var jobCardViewModel = GetJobCard(jobId);
         if (jobCardViewModel != null)
         {
            // The comment reaches only the executor call below; neither the job card nor the jobs
            // manager receives it.
            await jobCardViewModel.FinishStep(stepId);
         }
         else
         {
            if (!await WorkflowClientModule.StepExecutor.FinishStep(jobId, stepId, comment))
            {
               await ArcGIS.Desktop.Internal.Workflow.Client.Utilities.WorkflowBackgroundTask.Run(
                  () => ((IJobsManager)WorkflowClientModule.JobsManagerInternal).FinishSteps(jobId, new List<string> { stepId }),
                  BackgroundProgressor.None,
                  TaskContinuationOptions.None);
            }
         }
      }

      internal static JobCardViewModel GetJobCard(string jobId)
      {
         try
         {
            var workflowPaneVm = WorkflowClientModule.WorkflowPane;
            if (workflowPaneVm != null)
            {
               // Ids are matched by an exact, case-sensitive ordinal comparison, and the first
               // matching card wins.
               return workflowPaneVm.JobCards.Where(i => String.Equals(i.Id, jobId)).FirstOrDefault();
            }
         }
         catch { }

         return null;
      }
   }
}
