using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Voxel.Symbology
{
  /// <summary>
  /// The symbology pane's page of a voxel layer whose variable has no statistics or a renderer the
  /// pane has no page for.
  /// </summary>
  internal class VoxelUnknownSymbolizerViewModel : SymbolizerViewModelBase
  {
    public VoxelUnknownSymbolizerViewModel(VoxelLayer layer)
      : base(layer, RendererTarget.Default)
    {
    }
  }
}
