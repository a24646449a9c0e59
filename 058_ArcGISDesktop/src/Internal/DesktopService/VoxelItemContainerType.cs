/*
 * Enumerates three voxel item container kinds, with implicit values 0 through 2.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    internal enum VoxelItemContainerType
    {
      Isosurfaces,
      Sections,
      Slices
    }
}
