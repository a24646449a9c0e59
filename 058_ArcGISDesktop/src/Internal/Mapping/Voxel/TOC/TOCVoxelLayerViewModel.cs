using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Voxel.TOC
{
  /// <summary>The node of a voxel layer in a map's contents; its voxel items (TOCVoxelItemViewModel) find it as their parent layer.</summary>
  public class TOCVoxelLayerViewModel : TOCLayerViewModel
  {
    public TOCVoxelLayerViewModel(VoxelLayer layer, TOCControlViewModel control, ITreeViewRootNode root = null, TreeViewItemViewModel parent = null)
      : base(layer, control, root, parent)
    {
      VoxelLayer = layer;
    }

    internal VoxelLayer VoxelLayer { get; }
  }
}
