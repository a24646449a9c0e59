/*
 * Enumerates four voxel section properties plus Any, with implicit values 0 through 4.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    internal enum VoxelSectionProperty
    {
      Visibility,
      Name,
      Renderer,
      Expanded,
      Any
    }
}
