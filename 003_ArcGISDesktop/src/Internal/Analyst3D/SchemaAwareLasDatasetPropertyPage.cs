namespace ArcGIS.Desktop.Internal.Analyst3D
{
  /// <summary>
  /// The schema-aware LAS dataset page under the name the dataset statistics page derives from
  /// (Analyst3D.SchemaAwareLasDatasetPropertyPage); the page itself stands in PropertyPages.
  /// </summary>
  internal abstract class SchemaAwareLasDatasetPropertyPage : PropertyPages.SchemaAwareLasDatasetPropertyPage
  {
  }
}
