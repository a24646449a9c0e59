using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal static partial class Utilities
  {
    /// <summary>As for the data grid: false when either index is missing or outside the grid's rows and columns.</summary>
    public static bool ValidateRowColumnIndex(this ProFlexGrid grid, int? row, int? column)
    {
      if (!row.HasValue || !column.HasValue) return false;
      if (row < 0 || row >= grid.Rows.Count) return false;
      if (column < 0 || column >= grid.Columns.Count) return false;
      return true;
    }
  }
}
