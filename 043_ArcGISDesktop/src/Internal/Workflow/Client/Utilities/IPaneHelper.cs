namespace ArcGIS.Desktop.Internal.Workflow.Client.Utilities
{
    /// <summary>
    /// Opens and closes the panes that a job's step shows (a web app's page), by pane type and job step.
    /// </summary>
    internal interface IPaneHelper
    {
        void OpenPane(string paneType, string jobId, string stepId, string url);
        void ClosePane(string paneType, string jobId, string stepId);
    }
}
