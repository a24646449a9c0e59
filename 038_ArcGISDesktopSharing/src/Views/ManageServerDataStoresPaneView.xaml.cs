/*
 * Code-behind for the data-stores pane. It sorts the data-store list when a column header is
 * clicked and marks the sorted column with an up or down arrow template. It also asks the view
 * model to reload data stores when the federated server selection changes. Two fields hold the
 * sort state from one click to the next.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using ArcGIS.Desktop.Sharing.Views;

namespace ArcGIS.Desktop.Sharing.Views
{
  /// <summary>
  /// Interaction logic for ManageServerDataStoresPaneView.xaml
  /// </summary>
  internal partial class ManageServerDataStoresPaneView : System.Windows.Controls.UserControl
  {
    /// <summary>
    /// Direction of the current sort: it flips when the same header is clicked again and resets to
    /// ascending when a different header is clicked.
    /// </summary>
    private ListSortDirection _sortDirection;
    /// <summary>
    /// Header that currently shows the sort arrow, or null before the first sort; it is compared by
    /// reference to tell a repeat click from a new column.
    /// </summary>
    private GridViewColumnHeader _sortColumn = null;

    /// <summary>
    /// Clicks that don't come from a header, clicks on the select-all column, and clicks on headers
    /// whose label is not one of the three known texts leave the sort unchanged.
    /// </summary>
    private void SecondResultDataViewClick(object sender, RoutedEventArgs e)
    {
      var header = e.OriginalSource as GridViewColumnHeader;
      if (header == null)
        return;
      
      var headerHeader = header.Column.Header as Grid;
      if ((headerHeader != null) && (headerHeader == SelectAllColumnHeader))
        return;

      // The column's Header object is itself a GridViewColumnHeader, and its Content holds the
      // label text compared below.
      var clickedColumn = header.Column.Header as GridViewColumnHeader;
      if (clickedColumn == null)
        return;


      string sortBy = string.Empty;
      // The instance is used only inside nameof, which yields the property names
      // DataStoreValidation, DataStoreIsFolder or DisplayName as sort keys.
      var c = new DataStoreViewModel(new DataStoreItem()); //Placeholder for the DataStore in question
      if (SharingPaneViewRes.Status.Equals(clickedColumn.Content))
        sortBy = (nameof(c.DataStoreValidation));
      else if (SharingPaneViewRes.Type.Equals(clickedColumn.Content))
        sortBy = (nameof(c.DataStoreIsFolder));
      else if (SharingPaneViewRes.Name.Equals(clickedColumn.Content))
        sortBy = (nameof(c.DisplayName));
      else
        return;

      // Example: clicking Status twice sorts ascending and then descending; clicking Type after
      // that switches to Type ascending.
      if (_sortColumn == header)
        _sortDirection = _sortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
      else
      {
        if (_sortColumn != null)
        {
          // Clearing the template removes the arrow from the previous column, and its width
          // shrinks by 20 to undo the widening it got when it became sorted.
          _sortColumn.Column.HeaderTemplate = null;
          //Name header width set in the XAML because dynamically setting is causing issues
          if (!SharingPaneViewRes.Name.Equals(_sortColumn.Content))
            _sortColumn.Column.Width = _sortColumn.ActualWidth - 20;
        }
        _sortColumn = header;
        _sortDirection = ListSortDirection.Ascending;
        // Columns other than Name grow by 20 while sorted; the matching shrink happens when
        // another column takes over.
        if (!SharingPaneViewRes.Name.Equals(clickedColumn.Content))
          header.Column.Width = header.ActualWidth + 20;

      }

      if (_sortDirection == ListSortDirection.Ascending)
        header.Column.HeaderTemplate = Resources["ArrowUp"] as DataTemplate;
      else
        header.Column.HeaderTemplate = Resources["ArrowDown"] as DataTemplate;
      // The sort is applied to the default view of the ItemsSource, so other controls bound to the
      // same source share this order. Clearing first keeps exactly one sort key.
      ICollectionView dataView = System.Windows.Data.CollectionViewSource.GetDefaultView(DataStoresListView.ItemsSource);
      dataView.SortDescriptions.Clear();
      dataView.SortDescriptions.Add(new SortDescription(sortBy, _sortDirection));
    }

    public ManageServerDataStoresPaneView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The counter is static, so every instance shares it: only the first selection change in the
    /// process is skipped, and each later change reloads data stores through the view model.
    /// </summary>
    private static int i = 0;
    private async void federatedServerCbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (i == 0)
      {
        i = i + 1;
        return;
      }
      var viewModel = this.DataContext as ManageDataStoresPaneViewModel;
      if (viewModel == null) return;
      await viewModel.GetDataStores();
    }
  }
}
