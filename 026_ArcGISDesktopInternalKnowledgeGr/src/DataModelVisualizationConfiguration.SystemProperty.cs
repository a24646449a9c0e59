using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public partial class DataModelVisualizationConfiguration
  {
    /// <summary>
    /// An editor tracking system property, as the schema check adds them: nullable, and not editable,
    /// as the designer makes them.
    /// </summary>
    private TypePropertyInfo CreateSystemProperty(ISupportTypeProperties parent, string name, SupportedEsriFieldType fieldType, string alias) =>
      CreateSystemProperty(parent, name, fieldType, alias, true, false, false, false, false);
  }
}
