/*
 * Routes stop and finish requests for a job's step to the first handler that can take them. The
 * job card shown in the workflow pane is tried first, then the step instance held by the step
 * executor, and finally the jobs manager directly on a background task.
 */
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.WorkflowPane;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Client
{
    class StepHelper
    {
        internal static async Task StopStep(string jobId, string stepId)
        {
            var jobCard = GetJobCard(jobId);
            if (jobCard != null)
            {
                await jobCard.StopStep(stepId);
            }
            else if (!await WorkflowClientModule.StepExecutor.StopStep(jobId, stepId))
            {
                await WorkflowBackgroundTask.Run(() =>
                    WorkflowClientModule.JobsManager.StopStep(jobId, stepId));
            }
        }

        internal static async Task FinishStep(string jobId, string stepId, string comment = "")
        {
            var jobCard = GetJobCard(jobId);
            if (jobCard != null)
            {
                await jobCard.FinishStep(stepId);
            }
            else if (!await WorkflowClientModule.StepExecutor.FinishStep(jobId, stepId, comment))
            {
                await WorkflowBackgroundTask.Run(() =>
                        WorkflowClientModule.JobsManager.FinishStep(jobId, stepId));
            }
        }

        /// <summary>
        /// Returns null when the pane is absent, when no card's Id matches jobId (ordinal,
        /// case-sensitive), or when any exception is thrown while reading the cards.
        /// </summary>
        internal static JobCardViewModel GetJobCard(string jobId)
        {
            try
            {
                var workflowPaneVM = WorkflowClientModule.WorkflowPane;
                return workflowPaneVM?.JobCards.Where(i => string.Equals(i.Id, jobId)).FirstOrDefault();
            }
            catch
            {
                return null;
            }
        }
    }
}
