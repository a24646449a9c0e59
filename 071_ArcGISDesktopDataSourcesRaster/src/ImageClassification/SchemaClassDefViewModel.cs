namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// A class of the classification schema tree, as the schema editor and the tree's drag and drop
  /// rules (ISchemaTreeEdit) take it; no page reads its members yet.
  /// </summary>
  internal partial class SchemaClassDefViewModel
  {
  }
}
