/*
 * Forwards the event log list's selection and header clicks to the view model in its DataContext.
 * Between clicks, two fields keep the sort column and order, and each change goes to
 * ConfigureSort.
 */
using System;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Framework.Utilities.PerfMeter
{
  /// <summary>The view of the event log pane (ArcMonEventLogVM).</summary>
  internal partial class ArcMonEventLog : UserControl
  {
    private LogEventVM.SortColumn _sortColumn = LogEventVM.SortColumn.none;
    private SortOrder _sortOrder = SortOrder.unspecified;

    public ArcMonEventLog()
    {
      InitializeComponent();
    }

    private void LogListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      var vm = DataContext as ArcMonEventLogVM;
      vm?.OnSelectionChanged(logListView.SelectedItems);
      if (vm?.SelectedItem != null)
        logListView.ScrollIntoView(vm.SelectedItem);
    }

    /// <summary>A click on a header sorts by its column: ascending, then descending, then unsorted.</summary>
    private void ColumnHeader_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      // Header text that names no sort column, ignoring case, ends the click with no change.
      if (!(e.OriginalSource is GridViewColumnHeader header) || header.Column == null
        || !Enum.TryParse(header.Column.Header as string, true, out LogEventVM.SortColumn column))
        return;
      // Example: three clicks on one column give ascending, then descending, then unspecified.
      if (column != _sortColumn)
        _sortOrder = SortOrder.ascending;
      else
        _sortOrder = _sortOrder == SortOrder.ascending ? SortOrder.decending
          : _sortOrder == SortOrder.decending ? SortOrder.unspecified : SortOrder.ascending;
      // Unsorted sets the column back to none, so the next click on that column starts again at
      // ascending.
      _sortColumn = _sortOrder == SortOrder.unspecified ? LogEventVM.SortColumn.none : column;
      (DataContext as ArcMonEventLogVM)?.ConfigureSort(_sortColumn, _sortOrder);
    }
  }
}
