using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>True while an undoable operation adds or regroups the map's members.</summary>
    internal bool AddingMemberViaOperation { get; set; }

    /// <summary>Groups the layers into a new group layer (with the name and URI when given); returns the group layer's URI.</summary>
    internal Task<string> GroupLayersAsync(string[] layerPaths, string groupLayerName, string groupLayerPath, Progressor progressor) =>
      QueuedTask.Run(() => MappingModule.Current.MapAuthoringService.GroupLayers(ProjectID, URI, layerPaths, new string[0], groupLayerName, groupLayerPath), progressor);

    /// <summary>Inserts the layers of the interops (at their indices, in their group layers); returns the URIs of the layers added.</summary>
    internal Task<string[]> InsertLayersAsync(ILayerInterop[] layerInterops, Progressor progressor, SceneLayerType preferredSceneLayerType) =>
      QueuedTask.Run(() => MappingModule.Current.MapAuthoringService.InsertMapLayers(ProjectID, URI, layerInterops, preferredSceneLayerType) ?? new string[0], progressor);

    internal Task RemoveLayersAsync(string[] layerPaths, Progressor progressor) =>
      QueuedTask.Run(() => MappingModule.Current.MapAuthoringService.RemoveLayers(ProjectID, URI, layerPaths), progressor);

    /// <summary>Ungroups the group layer; returns the URIs of the layers it held.</summary>
    internal Task<string[]> UngroupLayerAsync(string groupLayerPath, Progressor progressor) =>
      QueuedTask.Run(() =>
      {
        var layerPaths = (FindLayer(groupLayerPath) as GroupLayer)?.Layers.Select(layer => layer.URI).ToArray() ?? new string[0];
        MappingModule.Current.MapAuthoringService.UngroupLayer(ProjectID, URI, groupLayerPath);
        return layerPaths;
      }, progressor);
  }
}
