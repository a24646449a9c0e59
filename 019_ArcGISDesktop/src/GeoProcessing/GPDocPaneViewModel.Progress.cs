namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>The pane's progress of the tools run from it, and its main page (the toolboxes).</summary>
  internal sealed partial class GPDocPaneViewModel
  {
    /// <summary>The progress rows of the tools run from the geoprocessing pane.</summary>
    internal static ToolProgressViewModel Progress { get; } = new ToolProgressViewModel();

    /// <summary>Leaves a tool's page for the toolboxes; the pane is brought up where asked.</summary>
    internal void ActivateMainPage(bool activate)
    {
      CurrentToolPage = null;
      NotifyPropertyChanged(nameof(CurrentToolPage));
      if (activate)
        Activate(true);
    }
  }
}
