using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// What the map's adding of items goes through besides the engine's add: the mapping module the
  /// services are found on, the path of the layer that gets the data and the placement arguments.
  /// </summary>
  public sealed partial class Map
  {
    private static MappingModule _mappingModule => MappingModule.Current;

    /// <summary>The URI of the group layer of the ID that takes the data; empty for the map itself (-1) or an ID it has no layer of.</summary>
    internal string FindLayerPath(int layerContainerID) =>
      layerContainerID == -1 ? string.Empty : ((ILayerContainerInternal)this).FindLayer(layerContainerID, true)?.URI ?? string.Empty;

    /// <summary>The placement of data added to the map: the container, index and name, the kind the data must be, its drawing and hint.</summary>
    private CreateLayerArgs MakeCreateLayerArgs(string parentLayerPath, int insertIndex, string layerName, AddDataTypeEnforcement typeEnforcement,
      LayerDrawingDefinition layerDrawingDefinition, string layerCreateHint, bool autoGroup) =>
      new CreateLayerArgs
      {
        repositoryID = Project.Current.GetID(),
        mapURI = URI,
        parentLayerURI = parentLayerPath,
        insertIndex = insertIndex,
        layerName = layerName,
        typeEnforcement = typeEnforcement,
        LayerCreationParameters = layerDrawingDefinition?.GetProperties(),
        layerCreateHint = layerCreateHint,
        autoGroup = autoGroup,
        autoZoomOnLayerAdded = 1
      };
  }
}
