using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Framework.Metro;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The configure columns dialog of the provenance details (shown for a
  /// <see cref="ConfigureColumnsManagerViewModel"/>): its rows in a list whose headers sort them.
  /// </summary>
  internal partial class ConfigureColumnsManagerView : MetroWindow
  {
    public ConfigureColumnsManagerView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Sorts the rows by the header's property, ascending first and reversed on the next sort of the
    /// same header; the headers lose any earlier sort look.
    /// </summary>
    internal void HandleHeaderSort(GridViewColumnHeader header)
    {
      var propertyName = Utilities.GetPropertyNameFromColumnHeader(header);
      if (string.IsNullOrEmpty(propertyName) || DataContext is not ConfigureColumnsManagerViewModel viewModel)
        return;

      ClearSortBehavior.SetClearSortFlag(ColumnsListView, !ClearSortBehavior.GetClearSortFlag(ColumnsListView));

      var sorts = viewModel.ItemsView.SortDescriptions;
      var direction = sorts.Count == 1 && sorts[0].PropertyName == propertyName && sorts[0].Direction == ListSortDirection.Ascending
        ? ListSortDirection.Descending : ListSortDirection.Ascending;
      sorts.Clear();
      sorts.Add(new SortDescription(propertyName, direction));
    }

    /// <summary>
    /// Moves the focus from the header to the header beside it (Left or Right); false when there is none.
    /// </summary>
    internal bool MoveBetweenColumns(GridViewColumnHeader header, Key key)
    {
      var columns = ((GridView)ColumnsListView.View).Columns;
      var headers = ColumnsListView.FindVisualChildren<GridViewColumnHeader>()
        .Where(h => h.Column != null).OrderBy(h => columns.IndexOf(h.Column)).ToList();
      var index = headers.IndexOf(header) + (key == Key.Left ? -1 : 1);
      if (headers.IndexOf(header) < 0 || index < 0 || index >= headers.Count)
        return false;
      return headers[index].Focus();
    }

    private void ColumnHeader_OnClick(object sender, RoutedEventArgs e)
    {
      if (e.OriginalSource is GridViewColumnHeader header)
        HandleHeaderSort(header);
    }

    private void OkButton_OnClick(object sender, RoutedEventArgs e)
    {
      if (DataContext is ConfigureColumnsManagerViewModel viewModel)
        viewModel.DialogResult = true;
    }
  }
}
