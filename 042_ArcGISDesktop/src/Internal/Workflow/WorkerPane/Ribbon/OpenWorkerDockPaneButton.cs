/*
 * Activates the worker dock pane, looked up by its ID; if no pane of that view-model type is
 * found, the click does nothing.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Workflow.WorkerPane.Ribbon
{
	/// <summary>
	/// Button implementation to show the DockPane.
	/// </summary>
	internal class OpenWorkerDockPaneButton : Button
    {
        public OpenWorkerDockPaneButton() { }

		protected override void OnClick()
		{
			var pane = ArcGIS.Desktop.Framework.FrameworkApplication.DockPaneManager.Find("esri_workflow_workerDockPane") as WorkerDockPaneViewModel;
			pane?.Activate();
		}
    }
}
