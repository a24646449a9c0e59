using C1.WPF.Grid;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A grid's data context that decides where TAB and SHIFT+TAB move to: the next (or previous)
  /// tab stop, or -1 when there is none.
  /// </summary>
  internal interface ITabNavigation
  {
    void MoveForward(FlexGrid dataGrid, ref int nextRow, ref int nextColumn, int maxColumn, ref bool tabStopFound, int startingColumn, int startingRow);

    void MoveBackward(FlexGrid dataGrid, ref int nextRow, ref int nextColumn, int maxColumn, ref bool tabStopFound, int startingColumn, int startingRow);
  }
}
