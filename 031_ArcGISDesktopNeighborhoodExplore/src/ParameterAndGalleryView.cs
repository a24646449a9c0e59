using System.Windows.Controls;

namespace ArcGIS.Desktop.NeighborhoodExplorer
{
  /// <summary>
  /// The dock pane's parameter and gallery view. It keeps the neighborhood grid and the cell last recorded there,
  /// so the commands can start editing that cell; both stay null until a cell is recorded.
  /// </summary>
  internal class ParameterAndGalleryView : UserControl
  {
    internal static DataGridCell thisCell;

    internal static DataGrid thisGrid;
  }
}
