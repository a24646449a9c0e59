using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  internal static partial class TOCUtils
  {
    /// <summary>
    /// A drop in the empty space under a tree's last row goes after the root's last item: the drop's target
    /// becomes that item and its insert index the end of the root's items. False (the drop left as it is)
    /// when the root has no items.
    /// </summary>
    internal static bool AdjustDropInfoForBottommostDrops(DropInfo dropInfo, TreeViewItemViewModel root)
    {
      var children = root?.Children;
      if (dropInfo == null || children == null || children.Count == 0)
        return false;
      dropInfo.TargetItem = children[children.Count - 1];
      dropInfo.InsertIndex = children.Count;
      return true;
    }
  }
}
