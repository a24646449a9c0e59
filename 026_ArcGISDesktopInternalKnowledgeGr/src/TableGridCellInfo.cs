using C1.WPF.Grid;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The tag a grid cell factory puts on each data cell: the cell's row and column, read back when
  /// the cell is clicked or highlighted.
  /// </summary>
  public class TableGridCellInfo
  {
    public TableGridCellInfo(GridCellRange range)
    {
      Range = range;
    }

    public GridCellRange Range { get; }
  }
}
