using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>The framework's host of a native window in a WPF view (video players, native displays).</summary>
  public abstract class EsriHwndHost : HwndHost
  {
    /// <summary>Device pixels per WPF unit of the visual's monitor, across (X) and down (Y).</summary>
    public static Point GetDpiMultiplier(Visual visual)
    {
      DpiScale dpi = VisualTreeHelper.GetDpi(visual);
      return new Point(dpi.DpiScaleX, dpi.DpiScaleY);
    }
  }
}
