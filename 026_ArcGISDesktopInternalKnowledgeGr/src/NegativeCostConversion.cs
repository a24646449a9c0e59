namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// What a negative relationship cost is turned into when paths are searched.
  /// </summary>
  public enum NegativeCostConversion
  {
    Zero
  }
}
