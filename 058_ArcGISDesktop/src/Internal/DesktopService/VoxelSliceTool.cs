/*
 * Enumerates five voxel slice tools, with implicit values 0 through 4.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    internal enum VoxelSliceTool
    {
      CreateHorizontal,
      CreateVertical,
      PushPull,
      Orient,
      Tilt
    }
}
