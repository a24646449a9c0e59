/*
 * Handles the worker pane's complete-step click for the current job. It first assigns the job to
 * the signed-in workflow user if someone else holds it, then finishes a running split execution
 * step and completes the selected step as the pane's flags require. Unmet dependencies and
 * workflow execution errors are shown as dialogs.
 */
using System;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models.Exceptions;

namespace ArcGIS.Desktop.Internal.Workflow.WorkerPane
{
    /// <summary>
    /// A button built for the standalone worker pane
    /// </summary>
    internal sealed class CompleteStepButton : ExecutionButton
    {
        protected override async void OnClick()
        {
            try
            {
                WorkerDockPaneViewModel vm = WorkflowModule.FindWorkerDockPane();
                if (vm == null || vm.CurJob == null)
                    return;
                var job = vm.CurJob;
                if (IsEnabled)
                {
                    // Both flags are read before any await, so the choices below use the pane
                    // state at the time of the click.
                    bool isExecuting = vm.IsExecuting;
                    bool proceed = vm.ProceedToNext;
                    if (!string.Equals(job.AssignedTo, WorkflowModule.GetWorkflowUsername(vm.Path), StringComparison.CurrentCultureIgnoreCase))
                    {
                        await AssignToCurrentUser(job.ID, vm);
                    }
                    if (isExecuting)
                    {
                        string id;
                        WorkflowModule.GetExecutingJobs(vm.Path).TryGetValue(job.ID, out id);
                        await job.FinishSplitExecutionStepAsync(id, new string[]{});
                    }
                    // The outcomes are: when not executing, the step is completed; when executing
                    // without ProceedToNext, the split step is finished and then the step is
                    // completed; when executing with ProceedToNext, the split step is only
                    // finished. A null selected step passes a null step ID.
                    if (!(isExecuting && proceed))
                    {
                        await job.CompleteStepAsync(vm.SelectedStep?.StepID);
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
