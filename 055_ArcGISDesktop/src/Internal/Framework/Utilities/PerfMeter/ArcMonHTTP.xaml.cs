/*
 * Code-behind for the HTTP list view. It passes each selection change to ArcMonHTTPVM and scrolls
 * the model's SelectedItem into view. It starts with the list sorted by task, descending, and
 * sends each header sort change to the model's ConfigureSort.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Framework.Utilities.PerfMeter
{
  internal partial class ArcMonHTTP : UserControl
  {
    public ArcMonHTTP()
    {
      InitializeComponent();
      httpListView.SelectionChanged += HttpListView_SelectionChanged;

      // initialize sorting on a specific column.
      httpListView.ConfigureSorting(
        (int)HTTPLogItem.SortColumn.task,
        SortOrder.decending,
        (colIndex, sortOrder) =>
        {
          ((DataContext as ArcMonHTTPVM)).ConfigureSort((HTTPLogItem.SortColumn)colIndex, sortOrder);
        });
    }

    private void HttpListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      var selection = httpListView.SelectedItems;
      var vm = DataContext as ArcMonHTTPVM;
      if (vm != null)
        vm.OnSelectionChanged(selection);

      if (vm?.SelectedItem != null)
        httpListView.ScrollIntoView(vm.SelectedItem);
    }

    private void GridViewColumnHeader_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // A left press on a header tagged "Non-Sortable" is marked handled during the preview phase,
      // so it is not routed any further.
      if (sender is GridViewColumnHeader header && header.Tag as string == "Non-Sortable")
        e.Handled = true;
    }
  }
}
