namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// How a histogram item's value joins the item of the same name already in its category:
  /// added to its one value, added to all its values, or put in place of the value.
  /// </summary>
  public enum MergeOrSet
  {
    Merge,
    MergeAllValues,
    SetValue
  }
}
