using System.Linq;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A category of a scene's contents that holds its layers of one scene layer type (the 2D or the 3D layers).
  /// Layers of the other type dropped on it change their type (ChangeSceneLayerTypeOperation).
  /// </summary>
  internal class SceneLayerCategory : ArcGIS.Desktop.Internal.Mapping.TOC.Categories.OrderedCategory
  {
    internal SceneLayerCategory(string name, SceneLayerType layerType)
      : base(name)
    {
      LayerType = layerType;
    }

    /// <summary>The scene layer type of the category's layers.</summary>
    internal SceneLayerType LayerType { get; }

    internal override bool MemberQualifies(MapMember mapMember) => mapMember is Layer layer && layer.SceneLayerType == LayerType;

    /// <summary>Only layers of the other of the two types (2D, 3D) change into this category's type.</summary>
    internal override bool CanConvert(MapMember mapMember) =>
      mapMember is Layer layer && layer.SceneLayerType != LayerType
      && layer.SceneLayerType is SceneLayerType.SceneLayer2D or SceneLayerType.SceneLayer3D
      && LayerType is SceneLayerType.SceneLayer2D or SceneLayerType.SceneLayer3D;

    internal override Framework.Contracts.Operation CreateConversionOperation(Map map, ArcGIS.Desktop.Internal.Mapping.TOC.Category sourceCategory, MapMember[] members, Layer targetGroupLayer, int insertionIndex)
    {
      var layers = members.OfType<Layer>().Where(CanConvert).ToArray();
      if (layers.Length == 0)
        return null;
      return new ChangeSceneLayerTypeOperation(map, this, layers, LayerType, targetGroupLayer as CompositeLayer, insertionIndex);
    }

    /// <summary>
    /// The index in the map that an insertion index in the category stands for: the map index of the category's member
    /// at that place, or the place after its last member; an empty category inserts at the top of the map.
    /// </summary>
    internal int GetLayerIndex(int insertionIndex, Map map)
    {
      if (_members.Count == 0)
        return 0;
      if (insertionIndex >= 0 && insertionIndex < _members.Count)
        return FindMemberIndex(_members[insertionIndex], map);
      return FindMemberIndex(_members[_members.Count - 1], map) + 1;
    }
  }
}
