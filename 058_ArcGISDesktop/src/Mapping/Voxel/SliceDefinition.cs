using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping.Voxel
{
  /// <summary>The properties of a slice to create in a voxel layer: a plane through the volume.</summary>
  public class SliceDefinition
  {
    /// <summary>The name of the slice.</summary>
    public string Name { get; set; }

    /// <summary>Whether the slice is drawn.</summary>
    public bool IsVisible { get; set; }

    /// <summary>A point of the plane, in voxel space.</summary>
    public Coordinate3D VoxelPosition { get; set; }

    /// <summary>The normal of the plane.</summary>
    public Coordinate3D Normal { get; set; }
  }
}
