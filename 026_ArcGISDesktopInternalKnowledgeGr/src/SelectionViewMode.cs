namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Whether a link chart view's list shows all records or only the selected ones.
  /// </summary>
  public enum SelectionViewMode
  {
    AllRecords,
    SelectedRecords
  }
}
