namespace ArcGIS.Desktop.Editing
{
  /// <summary>A row of the table pane's grid: its values in the grid's column order.</summary>
  internal class TableGridRow
  {
    internal object[] Values { get; set; }
  }
}
