namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public partial struct TypedOIDs
  {
    /// <summary>The type name, under the name the module's delete sets it by (a property: the marshalled fields stay as they are).</summary>
    public string Type { get => typeName; set => typeName = value; }
  }
}
