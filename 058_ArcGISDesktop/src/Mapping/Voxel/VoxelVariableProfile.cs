using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping.Voxel
{
  /// <summary>One variable of a voxel layer's data, with the layer it belongs to.</summary>
  public sealed partial class VoxelVariableProfile
  {
    internal VoxelVariableProfile(VoxelLayer voxelLayer, string variable)
    {
      VoxelLayer = voxelLayer;
      Variable = variable;
    }

    /// <summary>The voxel layer that holds the variable.</summary>
    public VoxelLayer VoxelLayer { get; }

    /// <summary>The name of the variable in the layer's data.</summary>
    public string Variable { get; }

    /// <summary>
    /// The variable's statistics as the engine last reported them for the layer; null until the
    /// engine has computed them.
    /// </summary>
    internal IVoxelVariableStatisticsInterop Statistics => VoxelLayer.GetVariableStatistics(Variable);

    /// <summary>The kind of the renderer that the layer's definition gives the variable (must be called on the worker thread).</summary>
    internal VoxelRendererType GetRendererType()
    {
      switch (VoxelLayer.GetVariableProfileDefinition(Variable)?.Renderer)
      {
        case CIMVoxelStretchRenderer:
          return VoxelRendererType.StretchRenderer;
        case CIMVoxelUniqueValueRenderer:
          return VoxelRendererType.UniqueValueRenderer;
        default:
          return VoxelRendererType.UnknownRenderer;
      }
    }
  }
}
