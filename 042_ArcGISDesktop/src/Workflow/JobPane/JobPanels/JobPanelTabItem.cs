namespace ArcGIS.Desktop.Workflow.JobPane.JobPanels
{
  /// <summary>
  /// One tab of the job pane: the panel view model it shows, and whether the panel must reload its
  /// job when it is next selected.
  /// </summary>
  internal class JobPanelTabItem
  {
    public JobPanelTabItem(IJobPanelViewModel viewModel)
    {
      ViewModel = viewModel;
    }

    public IJobPanelViewModel ViewModel { get; }

    public bool NeedsRefresh { get; set; }
  }
}
