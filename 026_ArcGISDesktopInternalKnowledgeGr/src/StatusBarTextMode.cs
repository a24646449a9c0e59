namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// What the investigation view's status bar counts: named objects, selectable objects or the
  /// objects of the details view.
  /// </summary>
  public enum StatusBarTextMode
  {
    NamedObjectMode,
    SelectableObjectMode,
    DetailsObjectMode
  }
}
