namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A property of the provenance type as the provenance page offers it for a new provenance row:
  /// its name, its data type and the text a new row starts with.
  /// </summary>
  public class InstancePropertyForProvenance
  {
    public string Name { get; set; }
    public DataType SelectedDataType { get; set; }
    public string ValueString { get; set; }
  }
}
