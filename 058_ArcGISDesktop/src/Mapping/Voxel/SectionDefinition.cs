using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping.Voxel
{
  /// <summary>The properties of a section to create in a voxel layer: a plane through the volume that shows the variable on it.</summary>
  public class SectionDefinition
  {
    /// <summary>The name of the section.</summary>
    public string Name { get; set; }

    /// <summary>Whether the section is drawn.</summary>
    public bool IsVisible { get; set; }

    /// <summary>A point of the plane, in voxel space.</summary>
    public Coordinate3D VoxelPosition { get; set; }

    /// <summary>The normal of the plane.</summary>
    public Coordinate3D Normal { get; set; }
  }
}
