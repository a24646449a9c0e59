using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Framework.Win32
{
  /// <summary>A point as the Windows API lays it out.</summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct POINT
  {
    public int X;
    public int Y;
  }

  /// <summary>A rectangle as the Windows API lays it out.</summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct RECT
  {
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
  }
}
