using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace ArcGIS.Desktop.Internal.Framework.Win32
{
  /// <summary>
  /// Saves a window's placement as text and puts a window back there: "WP|flags|showCmd|minX|minY|maxX|maxY|
  /// left|top|right|bottom" in device pixels, as the main window saves its own.
  /// </summary>
  public static class WindowPlacement
  {
    private const int SW_SHOWNORMAL = 1;
    private const int SW_SHOWMINIMIZED = 2;
    private const int CascadeOffset = 30;
    private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
    private const uint SWP_NOSIZE = 0x0001, SWP_NOMOVE = 0x0002, SWP_NOACTIVATE = 0x0010;

    [DllImport("user32.dll")]
    private static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT placement);

    [DllImport("user32.dll")]
    private static extern bool SetWindowPlacement(IntPtr hWnd, [In] ref WINDOWPLACEMENT placement);

    [DllImport("user32.dll")]
    private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

    /// <summary>The window's placement as text; empty when it can't be read.</summary>
    public static string GetPlacement(IntPtr windowHandle)
    {
      var placement = new WINDOWPLACEMENT { length = Marshal.SizeOf(typeof(WINDOWPLACEMENT)) };
      return GetWindowPlacement(windowHandle, ref placement) ? Format(placement) : string.Empty;
    }

    /// <summary>
    /// Puts the window at the saved placement (nothing happens for empty or unreadable text). A window
    /// never reopens minimized; with cascade, it opens a little below and right of the placement, which
    /// is that of a window still open.
    /// </summary>
    public static void SetPlacement(IntPtr windowHandle, string placementText, bool cascade = false)
    {
      if (!TryParse(placementText, cascade, out WINDOWPLACEMENT placement))
        return;
      SetWindowPlacement(windowHandle, ref placement);
    }

    /// <summary>Takes the element's window out of the topmost windows (it stays where it is).</summary>
    public static void MakeNonTopmost(DependencyObject element)
    {
      Window window = element == null ? null : Window.GetWindow(element);
      if (window == null)
        return;
      window.Topmost = false;
      SetWindowPos(new WindowInteropHelper(window).Handle, HWND_NOTOPMOST, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE);
    }

    internal static string Format(WINDOWPLACEMENT placement) => string.Join("|", "WP",
      I(placement.flags), I(placement.showCmd), I(placement.minPosition.X), I(placement.minPosition.Y),
      I(placement.maxPosition.X), I(placement.maxPosition.Y), I(placement.normalPosition.Left),
      I(placement.normalPosition.Top), I(placement.normalPosition.Right), I(placement.normalPosition.Bottom));

    internal static bool TryParse(string text, bool cascade, out WINDOWPLACEMENT placement)
    {
      placement = default;
      string[] fields = text?.Split('|');
      if (fields == null || fields.Length != 11 || fields[0] != "WP")
        return false;
      var values = new int[10];
      for (int i = 0; i < values.Length; ++i)
      {
        if (!int.TryParse(fields[i + 1], NumberStyles.Integer, CultureInfo.InvariantCulture, out values[i]))
          return false;
      }
      int offset = cascade ? CascadeOffset : 0;
      placement = new WINDOWPLACEMENT
      {
        length = Marshal.SizeOf(typeof(WINDOWPLACEMENT)),
        flags = values[0],
        showCmd = values[1] == SW_SHOWMINIMIZED ? SW_SHOWNORMAL : values[1],
        minPosition = new POINT { X = values[2], Y = values[3] },
        maxPosition = new POINT { X = values[4], Y = values[5] },
        normalPosition = new RECT { Left = values[6] + offset, Top = values[7] + offset, Right = values[8] + offset, Bottom = values[9] + offset },
      };
      return true;
    }

    private static string I(int value) => value.ToString(CultureInfo.InvariantCulture);
  }
}
