using System.Windows;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Table
{
  /// <summary>
  /// Describes an initial state of a TablePane, 
  ///   used when ad-hoc opening a table view from the drop down in a plugin datasource.
  /// </summary>
  public class TablePaneState
  {
    /// <summary>
    /// The Table View Mode for the pane.
    /// </summary>
    public TableViewMode ViewMode { get; set; }

    /// <summary>
    /// Collection of field names to show in the grid - normally used from add-in to only show pre-determined set of the fields - as available. 
    ///   If null or empty the grid will show all
    /// </summary>
    public string[] SelectedFieldNames { get; set; }
  }
}
