using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>
    /// Adds the items in the engine with the placement already built, at the index; returns the
    /// URIs of the members added. (The engine's general add: Map.Data.cs, held out, sorts out the
    /// query, network, parcel, voxel, 3D tile and locator items first; this piece goes when it comes in.)
    /// </summary>
    internal string[] AddItemInfos(ItemInfoValue[] itemInfoValues, int insertIndex, CreateLayerArgs args, SceneLayerType preferredSceneLayerType = SceneLayerType.SceneLayer2D)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      args.insertIndex = insertIndex;
      var result = MappingModule.Current.MapAuthoringService.AddItemInfoData(ref args, itemInfoValues, itemInfoValues?.Length ?? 0, preferredSceneLayerType);
      return result?.GetMapMemberPaths() ?? new string[0];
    }
  }
}
