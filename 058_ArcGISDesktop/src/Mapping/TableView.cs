namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The view that shows the rows of a map member (or an external table) in a table pane.</summary>
  public sealed class TableView
  {
    internal TableView() { }
  }
}
