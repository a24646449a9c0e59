using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>What the contents tree's nodes share: the node made for each kind of map member, and their automation ids.</summary>
  internal static class TOCUtils
  {
    /// <summary>The automation id of a node: its kind and its name.</summary>
    internal static string FormatAutomationID(string typeName, string name)
    {
      return string.Format("{0}_{1}", typeName, name);
    }

    /// <summary>
    /// The node of a map member, of the member's kind: a composite layer's node holds its
    /// sublayers (and its tables), a layer's node the layer; any other member gets a plain member
    /// node.
    /// </summary>
    internal static TOCMapMemberViewModel CreateViewModel(MapMember mapMember, TOCControlViewModel control, ITreeViewRootNode root, TreeViewItemViewModel parent)
    {
      switch (mapMember)
      {
        case CompositeLayer compositeLayer:
          return new TOCLayerContainerViewModel(compositeLayer, control, root, parent);
        case Layer layer:
          return new TOCLayerViewModel(layer, control, root, parent);
        default:
          return new TOCMapMemberViewModel(mapMember, control, root, parent);
      }
    }
  }
}
