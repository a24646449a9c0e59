using System;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Framework.Utilities.PerfMeter
{
  /// <summary>
  /// A list view of the performance meter whose column headers sort: a click on a header chooses its
  /// column, ascending first, and a second click on it flips the order. The owner sorts the items.
  /// </summary>
  internal class SortedListView : ListView
  {
    private Action<int, SortOrder> _onSort;
    private int _column = -1;
    private SortOrder _order = SortOrder.unspecified;

    public SortedListView()
    {
      AddHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(OnHeaderClick));
    }

    /// <summary>The column (its place in the view) and the order the items are sorted by now, and who sorts them on a click.</summary>
    public void ConfigureSorting(int column, SortOrder order, Action<int, SortOrder> onSort)
    {
      _column = column;
      _order = order;
      _onSort = onSort;
    }

    private void OnHeaderClick(object sender, RoutedEventArgs e)
    {
      if (_onSort == null || !(e.OriginalSource is GridViewColumnHeader header) || header.Column == null || !(View is GridView view))
        return;
      int column = view.Columns.IndexOf(header.Column);
      if (column < 0)
        return;
      _order = column == _column && _order == SortOrder.ascending ? SortOrder.decending : SortOrder.ascending;
      _column = column;
      _onSort(column, _order);
    }
  }
}
