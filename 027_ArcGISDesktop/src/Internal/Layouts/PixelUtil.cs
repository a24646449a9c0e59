using System.Windows;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>
  /// Turns WPF device-independent pixels (96 to the inch) into page lengths (inches, centimeters,
  /// millimeters, points) and back, and gives the system's device pixels per WPF unit.
  /// </summary>
  internal static class PixelUtil
  {
    private const double PixelsPerInch = 96.0;

    internal static double PixelsToIn(double pixels) => pixels / PixelsPerInch;

    internal static double PixelsToCm(double pixels) => PixelsToIn(pixels) * 2.54;

    internal static double PixelsToMm(double pixels) => PixelsToIn(pixels) * 25.4;

    internal static double PixelsToPt(double pixels) => PixelsToIn(pixels) * 72.0;

    internal static double InToPixels(double inches) => inches * PixelsPerInch;

    internal static double CmToPixels(double cm) => InToPixels(cm / 2.54);

    internal static double MmToPixels(double mm) => InToPixels(mm / 25.4);

    internal static double PtToPixels(double points) => InToPixels(points / 72.0);

    /// <summary>Device pixels per WPF unit across (X) and down (Y) on the application's main window; 1 without one.</summary>
    internal static Point GetSystemDpiFactor() =>
      Application.Current?.MainWindow is Window window ? EsriHwndHost.GetDpiMultiplier(window) : new Point(1, 1);
  }
}
