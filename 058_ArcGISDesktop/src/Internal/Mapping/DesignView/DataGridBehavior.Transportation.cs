namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  public partial class DataGridBehavior
  {
    /// <summary>The cell of a data grid whose edit ended, handed to a page's row edit command: its row and column.</summary>
    public class RowEditingArgs
    {
      public RowEditingArgs(int rowIndex, int columnIndex)
      {
        RowIndex = rowIndex;
        ColumnIndex = columnIndex;
      }

      public int RowIndex { get; }

      public int ColumnIndex { get; }
    }
  }
}
