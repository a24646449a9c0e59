namespace ArcGIS.Desktop.Mapping.Voxel
{
  /// <summary>One variable of a voxel layer's data, with the layer it belongs to.</summary>
  public sealed class VoxelVariableProfile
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
  }
}
