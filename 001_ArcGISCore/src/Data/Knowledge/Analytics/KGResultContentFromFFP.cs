/*
 * Result content options numbered 0 to 4, entities and relationships first.
 */
namespace ArcGIS.Core.Data.Knowledge.Analytics
{
  public enum KGResultContentFromFFP
  {
    EntitiesAndRelationships,
    Entities,
    Relationships,
    OnlyPathsOriginEntities,
    OnlyPathsDestinationEntities,
  }
}
