using ArcGIS.Desktop.Internal.Editing;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// The table pane's view model: here only the table control of the active table pane, which the table
  /// commands act on (the rest of the pane is not among the part's files).
  /// </summary>
  internal partial class TablePaneViewModel
  {
    /// <summary>The table control of the active table pane; null while no table is active.</summary>
    internal static ITableOperations ActiveTableControl { get; set; }

    /// <summary>Whether the pane's view was shown once.</summary>
    internal bool IsInitialized { get; private set; }

    /// <summary>Marks the pane initialized when its view is first shown.</summary>
    internal void MarkAsInitialized() => IsInitialized = true;
  }
}
