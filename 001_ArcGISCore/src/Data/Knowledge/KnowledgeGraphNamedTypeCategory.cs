/*
 * Named type categories 0 to 4, with Unspecified as the default 0.
 */
namespace ArcGIS.Core.Data.Knowledge {
  public enum KnowledgeGraphNamedTypeCategory {
    Unspecified,
    Entity,
    Relationship,
    BothEntityRelationship,
    Provenance
  }
}
