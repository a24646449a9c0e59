/*
 * Flattens a voxel variable profile and a slice or section definition into a sequential,
 * COM-marshalled struct that describes one plane to create. Both constructors copy the same data:
 * the project ID, the map and layer URIs, the variable name, the visibility, the name, and the
 * position and normal vectors copied component by component into WKSPointZ values. Strings marshal
 * as BSTR, the flag as VARIANT_BOOL and the ID as a 32-bit integer, so reordering or retyping
 * fields changes the layout passed across interop.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Desktop.Mapping.Voxel;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [StructLayout(LayoutKind.Sequential)]
  internal struct CreatePlaneArgs
  {
    [MarshalAs(UnmanagedType.I4)]
    public int repositoryID;
    [MarshalAs(UnmanagedType.BStr)]
    public string mapPath;
    [MarshalAs(UnmanagedType.BStr)]
    public string layerPath;
    [MarshalAs(UnmanagedType.BStr)]
    public string variableName;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool visible;
    [MarshalAs(UnmanagedType.BStr)]
    public string name;
    public WKSPointZ point;
    public WKSPointZ normal;

    /// <summary>
    /// VoxelLayer and its Map are dereferenced directly, so a profile whose layer is null throws
    /// NullReferenceException.
    /// </summary>
    public CreatePlaneArgs(int projectID, VoxelVariableProfile variableProfile, SliceDefinition creationParams)
    {
      repositoryID = projectID;
      mapPath = variableProfile.VoxelLayer.Map.URI;
      layerPath = variableProfile.VoxelLayer.URI;
      variableName = variableProfile.Variable;
      visible = creationParams.IsVisible;
      name = creationParams.Name;
      point = new WKSPointZ();
      point.X = creationParams.VoxelPosition.X;
      point.Y = creationParams.VoxelPosition.Y;
      point.Z = creationParams.VoxelPosition.Z;
      normal = new WKSPointZ();
      normal.X = creationParams.Normal.X;
      normal.Y = creationParams.Normal.Y;
      normal.Z = creationParams.Normal.Z;
    }
    /// <summary>
    /// Matches the slice overload line for line but reads from a SectionDefinition, so a change to
    /// one overload should be mirrored in the other.
    /// </summary>
    public CreatePlaneArgs(int projectID, VoxelVariableProfile variableProfile, SectionDefinition creationParams)
    {
      repositoryID = projectID;
      mapPath = variableProfile.VoxelLayer.Map.URI;
      layerPath = variableProfile.VoxelLayer.URI;
      variableName = variableProfile.Variable;
      visible = creationParams.IsVisible;
      name = creationParams.Name;
      point = new WKSPointZ();
      point.X = creationParams.VoxelPosition.X;
      point.Y = creationParams.VoxelPosition.Y;
      point.Z = creationParams.VoxelPosition.Z;
      normal = new WKSPointZ();
      normal.X = creationParams.Normal.X;
      normal.Y = creationParams.Normal.Y;
      normal.Z = creationParams.Normal.Z;
    }
  }
}
