using System;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing.Attributes
{
  /// <summary>The inspector's calls of the utility network panes: a network feature loaded by its class and global id, the layer and network class it was loaded from.</summary>
  public partial class Inspector : IFeatureFieldValues
  {
    /// <summary>The feature layer (or its table's layer) whose rows are loaded; null for a table or a table no layer shows.</summary>
    public BasicFeatureLayer FeatureLayer => MapMember as BasicFeatureLayer;

    /// <summary>The network class (network source) of the feature loaded by its class id; null after other loads.</summary>
    public NetworkSource Class { get; private set; }

    /// <summary>
    /// Loads the feature with the global id from the class with the id in the utility network of
    /// the layer, through the network layer's sublayer that draws the class when there is one.
    /// Call on the worker thread.
    /// </summary>
    public void Load(MapMember networkLayer, int classID, Guid globalID)
    {
      if (!(networkLayer is UtilityNetworkLayer unLayer))
        throw new ArgumentException("Not a utility network layer.", nameof(networkLayer));

      using (var network = unLayer.GetUtilityNetwork())
      {
        var source = network.GetDefinition().GetNetworkSources().FirstOrDefault(item => item.ID == classID)
          ?? throw new ArgumentOutOfRangeException(nameof(classID));
        using (var table = network.GetTable(source))
        {
          long oid = -1;
          using (var cursor = table.Search(null, false))
          {
            while (cursor.MoveNext())
            {
              using (var row = cursor.Current)
              {
                if (row.GetGlobalID() == globalID)
                {
                  oid = row.GetObjectID();
                  break;
                }
              }
            }
          }

          string tableName = table.GetName();
          var layer = unLayer.GetLayersAsFlattenedList().OfType<BasicFeatureLayer>().FirstOrDefault(item =>
          {
            using (var layerTable = item.GetTable())
              return layerTable?.GetName() == tableName;
          });
          if (layer != null)
            Load(layer, oid);
          else
            Load(table, oid);
          Class = source;
        }
      }
    }
  }
}
