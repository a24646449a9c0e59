/*
 * Ribbon button that, when the active pane is a workflow pane, runs that pane's bring-jobs-online
 * command synchronously on the WPF UI thread.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using System.Windows;
using WorkflowPaneViewModel = ArcGIS.Desktop.Workflow.WorkflowPaneViewModel;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.Ribbon
{
    internal class BringJobsOnlineButton : Button
    {
        protected override void OnClick()
        {
            WorkflowPaneViewModel workflowView = FrameworkApplication.Panes.ActivePane as WorkflowPaneViewModel;
            if (workflowView != null)
            {
                // CanExecute is not consulted here, and the command receives a null parameter.
                Application.Current.Dispatcher.Invoke(() => workflowView.BringJobsOnlineCommand.Execute(null));
            }
        }
    }
}
