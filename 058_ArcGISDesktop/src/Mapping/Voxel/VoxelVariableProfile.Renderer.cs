using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping.Voxel
{
  public sealed partial class VoxelVariableProfile
  {
    /// <summary>The renderer of the variable as the layer's definition holds it, or null.</summary>
    internal CIMVoxelRenderer Renderer => VoxelLayer.GetVariableProfileDefinition(Variable)?.Renderer;
  }
}
