namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// The names of the projections. The ortho mapping DEMs page names the class (an alias) and reads
  /// none of its members yet.
  /// </summary>
  public static class ProjectionNames
  {
  }
}
