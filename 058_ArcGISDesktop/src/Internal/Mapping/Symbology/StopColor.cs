/*
 * A `StopColor` draws a color stop marker of a continuous ramp: a house-shaped pointer whose tip
 * points up at the stop's position along the preview. The static `AddStopColorDrawingToGroup`
 * builds this shape and is also used by `PresetColor` for its arrows. The static `_Width` and
 * `_Height` are the marker size that the sibling classes subtract to leave room below their
 * strips. `Update` places the marker from the owner's stop offset and preview height, then redraws
 * it.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public class StopColor : ColorRampColor
  {
    /// <summary>
    /// The marker width (12) and reserved height (24) are shared by all swatch types for layout.
    /// </summary>
    public static double _Width = 12;

    public static double _Height = 24;

    /// <summary>
    /// The -6 passed here cancels the base class's +6, so the marker's X equals the stop offset
    /// exactly.
    /// </summary>
    public StopColor(int colorIdx,
        ContinuousColorRampVM ownerRamp)
      : base(-1 * _Width / 2, colorIdx, ownerRamp)
    {
    }

    public static void AddStopColorDrawingToGroup(System.Windows.Media.DrawingGroup group, double x0, double y0,
      double width, double height, bool isSelected, System.Windows.Media.Color color)
    {
      // external line:
      System.Windows.Media.PathFigure path3 = new System.Windows.Media.PathFigure();
      // The outline is a pentagon: the tip is at the top centre, the sides slope down to y0 +
      // width / 2, and a rectangle runs down to y0 + height.
      path3.StartPoint = new System.Windows.Point(width / 2 + x0, y0);
      path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(width + x0, width / 2 + y0), true));
      path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(width + x0, height + y0), true));
      path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(x0, height + y0), true));
      path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(x0, width / 2 + y0), true));
      path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(width / 2 + x0, y0), true));
      path3.IsClosed = true;
      System.Windows.Media.PathGeometry pathGeometry = new System.Windows.Media.PathGeometry();
      pathGeometry.Figures.Add(path3);

      // white background
      if (isSelected)
        group.Children.Add(new System.Windows.Media.GeometryDrawing(System.Windows.Media.Brushes.White, _ThinSelectionPen, pathGeometry));
      else
        group.Children.Add(new System.Windows.Media.GeometryDrawing(System.Windows.Media.Brushes.White, _BorderPen, pathGeometry));

      // inset of the color fill
      double dim = 1.0;

      // fill color
      System.Windows.Media.SolidColorBrush brush = new System.Windows.Media.SolidColorBrush(color);
      path3 = new System.Windows.Media.PathFigure();
      // The fill sits inside the rectangular body, 2 in from each side and 2 below the shoulders.
      // With width 12 and height 19 at the origin, it spans x 2 to 10 and y 8 to 17.
      path3.StartPoint = new System.Windows.Point(dim + 1 + x0, dim + 1 + width / 2 + y0);
      path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(width - 2 * dim + x0, dim + 1 + width / 2 + y0), true));
      path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(width - 2 * dim + x0, height - 2 * dim + y0), true));
      path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(dim + 1 + x0, height - 2 * dim + y0), true));
      path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(dim + 1 + x0, dim + 1 + width / 2 + y0), true));
      path3.IsClosed = true;
      pathGeometry = new System.Windows.Media.PathGeometry();
      pathGeometry.Figures.Add(path3);
      group.Children.Add(new System.Windows.Media.GeometryDrawing(brush, null, pathGeometry));

      // dark tip if selected
      if (isSelected)
      {
        path3 = new System.Windows.Media.PathFigure();
        path3.StartPoint = new System.Windows.Point(width / 2 + x0, y0);
        path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(width + x0, width / 2 + y0), true));
        path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(x0, width / 2 + y0), true));
        path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(width / 2 + x0, y0), true));
        path3.IsClosed = true;
        pathGeometry = new System.Windows.Media.PathGeometry();
        pathGeometry.Figures.Add(path3);
        group.Children.Add(new System.Windows.Media.GeometryDrawing(_SelectionBrush, null, pathGeometry));
      }
    }

    public override void Update(int idx)
    {
      if (idx != -1)
        _Idx = idx;
      X = _OwnerRamp.GetStopColorXOffet(_Idx);
      // The marker sits near the bottom. A 60-high preview gives Y = 60 - 24 + 4 = 40, and the
      // marker is 19 high.
      Y = _OwnerRamp.GetPreviewSize().Height - _Height + 4;
      System.Windows.Media.DrawingGroup group = new System.Windows.Media.DrawingGroup();

      double width = _Width;
      double height = _Height - 5;
      // color:
      CIMColor c = _OwnerRamp.GetStopColor(_Idx);
      // The UI color is recomputed through the XML conversion only when the owner returns a color
      // that compares unequal with `!=` to the last one. Otherwise the cached value is reused.
      if (c != _LastColor)
      {
        _LastColor = c;
        _LastUIColor = ColorHelper.UIColor(ColorHelper.ColorToXml(c));
      }

      AddStopColorDrawingToGroup(group, 0, 0, width, height, _IsSelected, _LastUIColor);

      Preview = new System.Windows.Media.DrawingImage(group);
    }

    private CIMColor _LastColor;
    private Color _LastUIColor;
  }
}
