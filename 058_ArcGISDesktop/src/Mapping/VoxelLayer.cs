namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A voxel layer of a scene: a volume of cells from a multidimensional data source, drawn with
  /// its isosurfaces, sections and slices.
  /// </summary>
  public sealed class VoxelLayer : Layer
  {
    internal VoxelLayer() { }
  }
}
