/*
 * Filter over all entities (0), all relationships (1) or all named objects (2).
 */
namespace ArcGIS.Core.Data.Knowledge {
  public enum KnowledgeGraphFilterMethod { AllEntities, AllRelationships, AllNamedObjects }
}
