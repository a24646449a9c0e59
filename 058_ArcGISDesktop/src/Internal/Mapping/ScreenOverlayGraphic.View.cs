using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal partial class ScreenOverlayGraphic
  {
    /// <summary>The width of the exported image the overlay is laid out for, in pixels.</summary>
    public int ExportWidth { get; private set; }

    /// <summary>The height of the exported image the overlay is laid out for, in pixels.</summary>
    public int ExportHeight { get; private set; }

    /// <summary>The overlay is laid out for an exported image of that size (the export's resolution).</summary>
    public void SetupExportSize(int width, int height)
    {
      ExportWidth = width;
      ExportHeight = height;
    }

    /// <summary>
    /// The overlay is drawn in a view of that size in native (device) units, whose transform to
    /// device pixels is transform.
    /// </summary>
    public void SetupView(double viewWidth, double viewHeight, Matrix transform)
    {
      TargetViewWidth = viewWidth;
      TargetViewHeight = viewHeight;
      DeviceScale = new Vector(transform.M11, transform.M22);
    }
  }
}
