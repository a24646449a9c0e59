namespace ArcGIS.Desktop.Mapping.Voxel
{
  /// <summary>
  /// A section of a voxel layer locked in place (a static section): it keeps showing the variable
  /// it was made from.
  /// </summary>
  public sealed class VoxelLockedSection
  {
    internal VoxelLockedSection(VoxelVariableProfile variableProfile)
    {
      VariableProfile = variableProfile;
    }

    /// <summary>The variable the section shows.</summary>
    public VoxelVariableProfile VariableProfile { get; }
  }
}
