namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// An item of a find paths configuration whose entity or relationship type is chosen from a
  /// list: its item type, its type name and whether the type is being edited.
  /// </summary>
  public interface ISupportTypeUpdate
  {
    ArcGIS.Core.CIM.KGPathFilterItemType ItemType { get; }

    string Type { get; set; }

    bool IsTypeEditing { get; set; }
  }
}
