using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping.Win32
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

  /// <summary>The Windows API calls the map tools make (declarations of the system's entry points).</summary>
  public static class Win32Helper
  {
    /// <summary>The cursor's position in screen coordinates.</summary>
    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool GetCursorPos(out POINT point);

    /// <summary>Converts the screen point (passed in the variable) to the window's client coordinates, in place.</summary>
    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool ScreenToClient(IntPtr hWnd, out POINT point);

    /// <summary>The longest time between the clicks of a double click, in milliseconds.</summary>
    [DllImport("user32.dll")]
    public static extern uint GetDoubleClickTime();
  }
}
