using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Voxel;

namespace ArcGIS.Desktop.Internal.Mapping.Voxel.Symbology
{
  /// <summary>
  /// The symbology pane's unique values page of a voxel layer's variable: a color for each value.
  /// </summary>
  internal class VoxelUniqueValueSymbolizerViewModel : SymbolizerViewModelBase
  {
    public VoxelUniqueValueSymbolizerViewModel(VoxelLayer layer, VoxelVariableProfile variableProfile)
      : base(layer, RendererTarget.Default)
    {
      VariableProfile = variableProfile;
    }

    /// <summary>The variable of the voxel layer whose renderer the page shows.</summary>
    public VoxelVariableProfile VariableProfile { get; }
  }
}
