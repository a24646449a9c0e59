namespace ArcGIS.Desktop.Internal.Workflow.WorkerPane
{
  /// <summary>
  /// The job lists of the worker pane's query tabs.
  /// </summary>
  internal enum WorkerPanePanelItem
  {
    MyJobs,
    GroupJobs,
  }

  /// <summary>
  /// One tab of the worker pane: its caption and the job list it shows.
  /// </summary>
  internal class WorkerPanePanel
  {
    public string Name { get; }

    public WorkerPanePanelItem Enum { get; }

    public WorkerPanePanel(string name, WorkerPanePanelItem item)
    {
      Name = name;
      Enum = item;
    }
  }
}
