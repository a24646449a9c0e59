/*
 * Ribbon button that runs the active workflow pane's reopen-jobs command on the UI thread when the
 * command can execute, and otherwise sets its disabled tooltip to the job-open message.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows;
using WorkflowPaneViewModel = ArcGIS.Desktop.Workflow.WorkflowPaneViewModel;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.Ribbon
{
    internal class ReopenJobButton : Button
    {
        protected override void OnClick()
        {
            WorkflowPaneViewModel workflowView = FrameworkApplication.Panes.ActivePane as WorkflowPaneViewModel;
            if (workflowView != null)
            {
                if (workflowView.ReopenJobsCommand.CanExecute(null))
                {
                    Application.Current.Dispatcher.Invoke(() => workflowView.ReopenJobsCommand.Execute(null));
                }
                else
                {
                    // Only the tooltip changes here, and Enabled stays as it was.
                    DisabledTooltip = Properties.Resources.JobOpen;
                }
            }
        }
    }
}
