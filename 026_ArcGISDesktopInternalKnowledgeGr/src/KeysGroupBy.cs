namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// How the default layer properties' keys are grouped.
  /// </summary>
  public enum KeysGroupBy
  {
    Type,
    View
  }
}
