using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Voxel.TOC
{
  /// <summary>The node under a voxel layer in the contents that holds the layer's surfaces (its isosurfaces, one group a variable).</summary>
  public class TOCVoxelSurfaceContainerViewModel : TOCVoxelItemViewModel
  {
    public TOCVoxelSurfaceContainerViewModel(VoxelLayer voxelLayer, TOCControlViewModel control, ITreeViewRootNode root = null, TreeViewItemViewModel parent = null)
      : base(voxelLayer, control, root, parent)
    {
    }

    /// <summary>The layer's isosurface groups the container shows.</summary>
    internal IReadOnlyList<IsosurfaceGroup> IsosurfaceGroups => VoxelLayer.IsosurfaceGroups;
  }
}
