/*
 * Ribbon button that runs the active workflow pane's delete-jobs command on the UI thread, only
 * when a workflow pane is active and the command reports that it can execute.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using WorkflowPaneViewModel = ArcGIS.Desktop.Workflow.WorkflowPaneViewModel;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.Ribbon
{
    internal class DeleteJobButton : Button
    {
        public DeleteJobButton() { }

        protected override void OnClick()
        {
            WorkflowPaneViewModel workflowView = FrameworkApplication.Panes.ActivePane as WorkflowPaneViewModel;
            // Otherwise the click does nothing, and no tooltip is set.
            if (workflowView != null && workflowView.DeleteJobsCommand.CanExecute(null))
            {
                Application.Current.Dispatcher.Invoke(() => workflowView.DeleteJobsCommand.Execute(null));
            }
        }
    }
}
