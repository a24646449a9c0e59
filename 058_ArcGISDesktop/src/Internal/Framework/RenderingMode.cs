/*
 * Graphics backends numbered implicitly: DirectX 0, OpenGL 1, DirectX12 2.
 */
namespace ArcGIS.Desktop.Internal.Framework
{
  internal enum RenderingMode
  {
    DirectX,
    OpenGL,
    DirectX12,
  }
}
