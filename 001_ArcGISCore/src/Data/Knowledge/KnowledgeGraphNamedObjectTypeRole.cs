/*
 * Named object type roles: regular is 0, provenance 1 and document 2.
 */
namespace ArcGIS.Core.Data.Knowledge {
  public enum KnowledgeGraphNamedObjectTypeRole { Regular, Provenance, Document, }
}
