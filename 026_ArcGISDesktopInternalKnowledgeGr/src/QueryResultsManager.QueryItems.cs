/*
 * Builds, through QueuedTask.Run, a map from each entity or relationship type name of the
 * manager's data model to that type's property names. Both methods read the data model from
 * DataConnection and return an empty map when there is none.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The query items the display columns pane offers: each entity or relationship type of the data
  /// model with the names of its properties.
  /// </summary>
  public partial class QueryResultsManager
  {
    public Task<Dictionary<string, List<string>>> GetEntityQueryItemsAsync()
    {
      return QueuedTask.Run(() =>
      {
        var items = new Dictionary<string, List<string>>();
        var dataModel = DataModelHelper.GetDataModel(DataConnection);
        // Without a data model the empty map is returned; entries are set by indexer, so a
        // repeated type name would replace rather than throw.
        if (dataModel != null)
          foreach (string typeName in dataModel.GraphEntityTypes.Names)
            items[typeName] = DataModelHelper.GetEntityPropertiesNames(typeName, DataConnection);
        return items;
      });
    }

    public Task<Dictionary<string, List<string>>> GetRelationShipQueryItemsAsync()
    {
      return QueuedTask.Run(() =>
      {
        var items = new Dictionary<string, List<string>>();
        var dataModel = DataModelHelper.GetDataModel(DataConnection);
        // Same as the entity case, but over the relationship types.
        if (dataModel != null)
          foreach (string typeName in dataModel.GraphRelationshipTypes.Names)
            items[typeName] = DataModelHelper.GetRelationshipPropertiesNames(typeName, DataConnection);
        return items;
      });
    }
  }
}
