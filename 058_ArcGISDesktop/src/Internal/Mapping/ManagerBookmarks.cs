namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The class the 3D object filter's dock pane imports statically (a first-commit using line); the pane calls none of
  /// its members, so none are written.
  /// </summary>
  internal static class ManagerBookmarks
  {
  }
}
