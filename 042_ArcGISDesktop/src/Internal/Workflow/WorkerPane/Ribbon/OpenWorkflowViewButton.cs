/*
 * Opens the workflow pane for the connection returned for a null path and for the current portal
 * path; if there is no such connection, the click does nothing.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Workflow;

namespace ArcGIS.Desktop.Internal.Workflow.WorkerPane.Ribbon
{
    internal class OpenWorkflowViewButton : Button
    {
        public OpenWorkflowViewButton() { }

        protected override async void OnClick()
        {
            WorkflowConnectionItem conn = null;
            try
            {
                // Any exception here is swallowed and treated the same as having no connection.
                conn = WorkflowModule.GetConnectionItem(null);
            }
            catch { }
            if (conn == null)
            {
                return;
            }
            string portalPath = await WorkflowModule.GetCurrentPortalPath();
            WorkflowModule.Current.OpenWorkflowPane(conn.Path, portalPath);
        }
    }
}
