/*
 * Enumerates three isosurface group properties plus Any, with implicit values 0 through 3.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    internal enum VoxelIsosurfaceGroupProperty
    {
      Visibility,
      Expanded,
      Name,
      Any
    }
}
