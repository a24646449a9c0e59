using System.ComponentModel;

namespace ArcGIS.Desktop.KnowledgeGraph
{
  /// <summary>
  /// Specifies the scope of the search in the investigation.
  /// </summary>
  [TypeConverter(typeof(ArcGIS.Desktop.Internal.KnowledgeGraph.LocalizedEnumTypeConverter))]
  public enum InvestigationSearchScope
  {
    /// <summary>
    /// Search only entities.
    /// </summary>
    [ArcGIS.Desktop.Internal.KnowledgeGraph.LocalizedCaption(Token = "Kgv_Entities")]
    Entities,

    /// <summary>
    /// Search only relationships.
    /// </summary>
    [ArcGIS.Desktop.Internal.KnowledgeGraph.LocalizedCaption(Token = "Kgv_Relationships")]
    Relationships,

    /// <summary>
    /// Search both entities and relationships.
    /// </summary>
    [ArcGIS.Desktop.Internal.KnowledgeGraph.LocalizedCaption(Token = "Kgv_EntitiesRelationships")]
    Both,

    /// <summary>
    /// Search provenance.
    /// </summary>
    [ArcGIS.Desktop.Internal.KnowledgeGraph.LocalizedCaption(Token = "Kgv_Provenance")]
    Provenance,
  }
}
