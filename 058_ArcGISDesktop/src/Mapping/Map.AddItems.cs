using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>
    /// Adds the items at the top of the map; in a scene shown as a scene their layers are asked for as 3D layers. True when
    /// something was added.
    /// </summary>
    internal Task<bool> AddItems(IEnumerable<ArcGIS.Desktop.Core.Item> items, MapType mapType, MapViewingMode viewingMode)
    {
      var itemInfoValues = items?.OfType<IItemInternal>().Select(item => item.ItemInfoValue).ToArray() ?? new ESRI.ArcGIS.ItemIndex.ItemInfoValue[0];
      if (itemInfoValues.Length == 0)
        return Task.FromResult(false);
      var preferred = mapType == MapType.Scene && viewingMode != MapViewingMode.Map ? SceneLayerType.SceneLayer3D : SceneLayerType.SceneLayer2D;
      return QueuedTask.Run(() =>
      {
        var args = new CreateLayerArgs { repositoryID = ProjectID, mapURI = URI };
        return AddItemInfos(itemInfoValues, 0, args, preferred).Length > 0;
      });
    }
  }
}
