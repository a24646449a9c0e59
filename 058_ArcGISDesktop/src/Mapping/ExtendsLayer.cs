using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>What a layer's data connection tells about it.</summary>
  public static partial class ExtendsLayer
  {
    /// <summary>True when the layer's data comes from a feature service.</summary>
    public static bool IsFeatureServiceLayer(this FeatureLayer layer)
    {
      return layer?.GetDataConnection() is CIMStandardDataConnection connection && connection.WorkspaceFactory == WorkspaceFactory.FeatureService;
    }

    /// <summary>The map's layer (at any depth) whose ID in the map is the given one; null when it has none.</summary>
    public static Layer GetLayer(this Map map, int layerId) =>
      map?.GetLayersAsFlattenedList().FirstOrDefault(layer => ((ArcGIS.Desktop.Internal.Mapping.IInternalMapMember)layer).ID == layerId);
  }
}
