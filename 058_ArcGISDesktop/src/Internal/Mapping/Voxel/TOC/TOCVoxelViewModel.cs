using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Voxel.TOC
{
  /// <summary>The voxel volume's node under a voxel layer in the contents (shown with a radio button).</summary>
  public class TOCVoxelViewModel : TOCVoxelItemViewModel
  {
    public TOCVoxelViewModel(VoxelLayer voxelLayer, TOCControlViewModel control, ITreeViewRootNode root = null, TreeViewItemViewModel parent = null)
      : base(voxelLayer, control, root, parent)
    {
    }
  }
}
