using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>Helpers of the network dataset pages' views.</summary>
  internal static class ViewUtility
  {
    /// <summary>The cell of the grid's current cell, or null when it has none or the cell is not generated.</summary>
    internal static DataGridCell DataGrid_GetCurrentCell(DataGrid dataGrid)
    {
      var cellInfo = dataGrid?.CurrentCell ?? default;
      if (!cellInfo.IsValid)
        return null;
      var content = cellInfo.Column?.GetCellContent(cellInfo.Item);
      return content?.Parent as DataGridCell;
    }
  }
}
