using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Search
{
  /// <summary>
  /// This enum has no localized captions, unlike the other enums here.
  /// </summary>
  public enum SearchMode
  {
    Search = 0,
    AdvancedSearch = 1,
    Query = 2
  }
}

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Both = 2 is an option of its own, not a bitwise combination of Entities and Relationships.
  /// </summary>
  [TypeConverter(typeof(LocalizedEnumTypeConverter))]
  public enum InvestigationSearchScope
  {
    [LocalizedCaption(Token = "Kgv_Entities")]
    Entities = 0,
    [LocalizedCaption(Token = "Kgv_Relationships")]
    Relationships = 1,
    [LocalizedCaption(Token = "Kgv_EntitiesRelationships")]
    Both = 2,
    [LocalizedCaption(Token = "Kgv_Provenance")]
    Provenance = 3
  }
}
