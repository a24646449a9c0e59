/*
 * Internal split of named types into entity (0) and relationship (1).
 */
namespace ArcGIS.Core.Data.DDL.Knowledge {
  internal enum KnowledgeGraphNamedType { EntityType, RelationshipType }
}
