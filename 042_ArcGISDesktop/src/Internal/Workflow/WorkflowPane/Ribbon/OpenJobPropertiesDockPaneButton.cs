/*
 * Ribbon button that activates the job properties dock pane, but only while a workflow pane is the
 * active pane.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using WorkflowPaneViewModel = ArcGIS.Desktop.Workflow.WorkflowPaneViewModel;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.Ribbon
{
    internal class OpenJobPropertiesDockPaneButton : Button
    {
        public OpenJobPropertiesDockPaneButton() { }

        protected override void OnClick()
        {
            if (FrameworkApplication.Panes.ActivePane as WorkflowPaneViewModel != null)
            {
                // If no dock pane with this ID is found, or it is not a job properties view model,
                // the click does nothing.
                JobPropertiesDockPaneViewModel dockPane = FrameworkApplication.DockPaneManager.Find("esri_workflow_jobPropertiesDockPane") as JobPropertiesDockPaneViewModel;
                if (dockPane != null)
                {
                    dockPane.Activate();
                }
            }
        }
    }
}
