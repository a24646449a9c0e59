/*
 * Handles the worker pane's execute-step click. It takes over the current job for the workflow
 * user if needed and records the job as executing in the pane. It then either finishes the split
 * step already running or starts the selected step. Unmet dependencies and workflow execution
 * errors become dialogs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.Exceptions;

namespace ArcGIS.Desktop.Internal.Workflow.WorkerPane
{
    /// <summary>
    /// A button built for the standalone worker pane
    /// </summary>
    internal sealed class ExecuteStepButton : ExecutionButton
    {
        protected override async void OnClick()
        {
            try
            {
                WorkerDockPaneViewModel vm = WorkflowModule.FindWorkerDockPane();
                // The null-conditional keeps a missing pane from throwing; in that case the click
                // does nothing.
                var job = vm?.CurJob;
                if (IsEnabled && job != null)
                {
                    if (!string.Equals(job.AssignedTo, WorkflowModule.GetWorkflowUsername(vm.Path), StringComparison.CurrentCultureIgnoreCase))
                    {
                        await AssignToCurrentUser(job.ID, vm);
                    }
                    vm.AddExecutingPaneJob(job.ID);
                    if (vm.IsExecuting)
                    {
                        string id;
                        // The execution ID comes from the connection's map of executing jobs; if
                        // the job has no entry there, id stays null and null is passed on.
                        WorkflowModule.GetExecutingJobs(vm.Path).TryGetValue(job.ID, out id);
                        await job.FinishSplitExecutionStepAsync(id, new string[]{});
                    }
                    else
                    {
                        // With no selected step, a null step ID is passed.
                        await job.ExecuteStepAsync(vm.SelectedStep?.StepID);
                    }
                }

            }
            catch (UnmetDependendencyException e)
            {
                DialogHelper.ShowDialog(ArcGIS.Desktop.Internal.Workflow.Properties.Resources.UnmetDependency, e.Message, Framework.Controls.MessageType.Information);
            }
            catch (WorkflowExecutionException e)
            {
                DialogHelper.ShowDialog(ArcGIS.Desktop.Internal.Workflow.Properties.Resources.Error, e.Message, Framework.Controls.MessageType.Error);
            }
        }
    }
}
