using System;
using System.Windows;
using ArcGIS.Desktop.Internal.Mapping.Win32;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The pointer's screen position and a view's client positions of screen points, in whole pixels.</summary>
  public static class ViewUtils
  {
    /// <summary>The mouse pointer's position on the screen (NaN where it can't be read).</summary>
    public static Point GetMouseLocation() =>
      Win32Helper.GetCursorPos(out var point) ? new Point(point.X, point.Y) : new Point(double.NaN, double.NaN);

    /// <summary>The screen point in the client coordinates of the view's viewer window; null where the view has no window.</summary>
    public static POINT? ScreenToClient(View view, POINT screenPoint)
    {
      var hwnd = view?.GetWindowHandle(IntPtr.Zero) ?? IntPtr.Zero;
      if (hwnd == IntPtr.Zero)
        return null;
      var point = screenPoint;
      return Win32Helper.ScreenToClient(hwnd, out point) ? point : null;
    }

    /// <summary>The screen point in the client coordinates of the view's viewer window (NaN where the view has no window).</summary>
    public static Point ScreenToClient(View view, Point screenPoint)
    {
      if (double.IsNaN(screenPoint.X) || double.IsNaN(screenPoint.Y))
        return new Point(double.NaN, double.NaN);
      var point = ScreenToClient(view, new POINT { X = (int)screenPoint.X, Y = (int)screenPoint.Y });
      return point.HasValue ? new Point(point.Value.X, point.Value.Y) : new Point(double.NaN, double.NaN);
    }
  }
}
