/*
 * Kinds of graph values, Unknown at 0 through Path at 6.
 */
namespace ArcGIS.Core.Data.Knowledge {
  public enum KnowledgeGraphValueType {
    Unknown,
    Primitive,
    Array,
    Object,
    Entity,
    Relationship,
    Path
  }
}
