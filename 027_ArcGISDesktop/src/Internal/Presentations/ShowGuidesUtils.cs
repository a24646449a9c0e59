using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>The line a guide is drawn with.</summary>
  internal enum GuideLineType
  {
    Solid,
    Dashed,
    Dotted
  }

  /// <summary>
  /// The guides the presentation pane lays over its view (elements marked "ShowGuides", which it takes away again): the
  /// page's edges, the view's edges over a map page, the center of a map page's view, the ruler's guide being dragged.
  /// </summary>
  internal static class ShowGuidesUtils
  {
    internal const string GuideUid = "ShowGuides";

    private static Shape Mark(Shape shape, Brush brush, GuideLineType lineType)
    {
      shape.Uid = GuideUid;
      shape.Stroke = brush ?? SystemColors.ActiveCaptionBrush;
      shape.StrokeThickness = 1d;
      shape.IsHitTestVisible = false;
      shape.SnapsToDevicePixels = true;
      if (lineType == GuideLineType.Dashed)
        shape.StrokeDashArray = new DoubleCollection { 4d, 4d };
      else if (lineType == GuideLineType.Dotted)
        shape.StrokeDashArray = new DoubleCollection { 1d, 2d };
      return shape;
    }

    /// <summary>The center of a map page's view: a cross where the camera looks (in the color given, else the system's).</summary>
    internal static IEnumerable<UIElement> Show3dGuides(Color? color = null)
    {
      Brush brush = color.HasValue ? new SolidColorBrush(color.Value) : null;
      yield return Mark(new Line { X1 = 0, Y1 = 0, X2 = 16, Y2 = 0, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center }, brush, GuideLineType.Solid);
      yield return Mark(new Line { X1 = 0, Y1 = 0, X2 = 0, Y2 = 16, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center }, brush, GuideLineType.Solid);
    }

    /// <summary>
    /// The page's edges: a rectangle of the page's proportions (width by height, moved by the offsets given), fitted in
    /// the view as the viewer fits the page.
    /// </summary>
    internal static IEnumerable<UIElement> ShowPageEdgeGuides(double pageWidth, double pageHeight, double offsetX, double offsetY, GuideLineType lineType, Brush brush)
    {
      if (pageWidth <= 0d || pageHeight <= 0d)
        yield break;
      yield return Mark(new Path
      {
        Data = new RectangleGeometry(new Rect(offsetX, offsetY, pageWidth, pageHeight)),
        Stretch = Stretch.Uniform,
        HorizontalAlignment = HorizontalAlignment.Center,
        VerticalAlignment = VerticalAlignment.Center
      }, brush, lineType);
    }

    /// <summary>
    /// The ruler's guide being dragged: a line across the view at <paramref name="from"/> (a vertical line for the
    /// horizontal ruler's guide when <paramref name="isVertical"/>), and a second at <paramref name="to"/> when it is a number.
    /// </summary>
    internal static IEnumerable<UIElement> AddRulerGuides(ViewerHost host, bool isVertical, double from, double to)
    {
      foreach (var position in new[] { from, to })
      {
        if (double.IsNaN(position))
          continue;
        var line = isVertical
          ? new Line { X1 = position, X2 = position, Y1 = 0, Y2 = host?.ActualHeight ?? 0d }
          : new Line { X1 = 0, X2 = host?.ActualWidth ?? 0d, Y1 = position, Y2 = position };
        yield return Mark(line, null, GuideLineType.Dashed);
      }
    }

    /// <summary>In dark mode a guide of a standard page size takes that size's own color; else the guide color stays (null).</summary>
    internal static Brush ModifyBrushColorForDarkMode(Color darkModeColor, Brush brush)
    {
      if (ArcGIS.Desktop.Framework.FrameworkApplication.ApplicationTheme != ArcGIS.Desktop.Framework.ApplicationTheme.Dark)
        return null;
      return new SolidColorBrush(darkModeColor);
    }
  }

  /// <summary>The standard page sizes the guides know, with the color each one's guides take in dark mode.</summary>
  internal static class AmalgamFeedback
  {
    /// <summary>A side of a standard page size (page units) and its guides' dark mode color. No file gives the sizes: none are known.</summary>
    internal static readonly Dictionary<double, Color> StandardPageSizes = new Dictionary<double, Color>();
  }
}
