using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Voxel;

namespace ArcGIS.Desktop.Internal.Mapping.Voxel.Symbology
{
  /// <summary>
  /// The symbology pane's stretch page of a voxel layer's variable: its values drawn along a color ramp.
  /// </summary>
  internal class VoxelStretchSymbolizerViewModel : SymbolizerViewModelBase
  {
    public VoxelStretchSymbolizerViewModel(VoxelLayer layer, VoxelVariableProfile variableProfile)
      : base(layer, RendererTarget.Default)
    {
      VariableProfile = variableProfile;
    }

    /// <summary>The variable of the voxel layer whose renderer the page shows.</summary>
    public VoxelVariableProfile VariableProfile { get; }
  }
}
