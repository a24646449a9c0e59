using ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Aviation
{
  /// <summary>The change reporter's grouping dialog (ChangeReporterGroupingView, found by the dialog manager by name).</summary>
  internal class ChangeReporterGroupingViewModel : ViewModelBase
  {
    public ChangeReporterGroupingViewModel(ChangeReporterPaneViewModel pane)
    {
      Pane = pane;
    }

    /// <summary>The pane whose grouping levels the dialog edits (its ConfigGrouping and SelectedHierarchy).</summary>
    public ChangeReporterPaneViewModel Pane { get; }
  }
}
