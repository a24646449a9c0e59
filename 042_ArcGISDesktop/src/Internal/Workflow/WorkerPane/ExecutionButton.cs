/*
 * Serves as the base for the worker-pane step buttons. AssignToCurrentUser reassigns one job to
 * the connection's workflow user through the JobsManager, then switches the pane to the My Jobs
 * tab with that job selected.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models;

namespace ArcGIS.Desktop.Internal.Workflow.WorkerPane
{
    internal abstract class ExecutionButton : Button
    {
        internal async Task AssignToCurrentUser(string jobID, WorkerDockPaneViewModel vm)
        {
            var mgr = WorkflowModule.GetManager<JobsManager>(vm.Path);
            await mgr.AssignJobsAsync(new string[]{ jobID }, 1, 
                WorkflowModule.GetWorkflowUsername(vm.Path));
            vm.SelectMyJobsTab(jobID);
        }
    }
}
