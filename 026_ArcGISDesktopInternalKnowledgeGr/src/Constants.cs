namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Names the load table's provenance reads: a renamed entity's provenance properties all go by
  /// the "ReferenceName" property.
  /// </summary>
  internal static class Constants
  {
    internal const string ReferenceNamePropertyName = "ReferenceName";
  }
}
