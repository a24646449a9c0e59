/*
 * Ribbon button that runs the active workflow pane's close-jobs command on the UI thread when the
 * command can execute, and otherwise sets its disabled tooltip to the job-closed message.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using WorkflowPaneViewModel = ArcGIS.Desktop.Workflow.WorkflowPaneViewModel;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.Ribbon
{
    internal class CloseJobButton : Button
    {
        public CloseJobButton() { }

        protected override void OnClick()
        {
            WorkflowPaneViewModel workflowView = FrameworkApplication.Panes.ActivePane as WorkflowPaneViewModel;
            if (workflowView != null)
            {
                if (workflowView.CloseJobsCommand.CanExecute(null))
                {
                    Application.Current.Dispatcher.Invoke(() => workflowView.CloseJobsCommand.Execute(null));
                }
                else
                {
                    // Only the tooltip changes here and Enabled is left as it is; when the active
                    // pane is not a workflow pane the click does nothing.
                    DisabledTooltip = Properties.Resources.JobClosed;
                }
            }
        }
    }
}
