/*
 * Zooms a graph control to a stored link chart viewport's centre point and zoom level, and does
 * nothing when no viewport is given.
 */
using ArcGIS.Core.CIM;
using yWorks.Controls;
using yWorks.Geometry;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
  internal static partial class ExtensionsForGraphControl
  {
    internal static void ApplyViewport(this GraphControl graphControl, CIMLinkChartViewport viewport)
    {
      if (viewport == null)
      {
        return;
      }

      graphControl.ZoomTo(new PointD(viewport.CenterX, viewport.CenterY), viewport.ZoomLevel);
    }
  }
}
