using System;
using System.Runtime.InteropServices;
using System.Windows.Input;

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

    /// <summary>The window's rectangle in screen coordinates.</summary>
    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);

    /// <summary>Converts the window's client point to screen coordinates, in place.</summary>
    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool ClientToScreen(IntPtr hWnd, ref POINT point);

    /// <summary>The button of a mouse button message (down, up or double click); the X buttons by the high word of its wParam.</summary>
    public static MouseButton MouseButtonFromMouseMessage(int msg, IntPtr wParam) => msg switch
    {
      0x0204 or 0x0205 or 0x0206 => MouseButton.Right,
      0x0207 or 0x0208 or 0x0209 => MouseButton.Middle,
      0x020B or 0x020C or 0x020D => ((wParam.ToInt64() >> 16) & 0xFFFF) == 2 ? MouseButton.XButton2 : MouseButton.XButton1,
      _ => MouseButton.Left
    };
  }
}
