/*
 * Takes one command callback for graph control commands, and answers requests to create a
 * relationship between an origin and a destination entity type.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
  public interface ISupportGraphControlCommands
  {
    void RegisterCommandCallback(System.Action<GraphControlCommand, object> commandCallback);

    void UnregisterCommandCallback();

    void GraphInitialized();

    RelationshipTypeInfo RelationshipCreationRequested(EntityTypeInfo originEntity, EntityTypeInfo destinationEntity);
  }
}
