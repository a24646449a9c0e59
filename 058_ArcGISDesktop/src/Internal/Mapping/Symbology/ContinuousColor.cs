/*
 * One segment of a continuous (multi-part) color ramp is drawn as a horizontal gradient strip. Its
 * placement, width and end colors come from its owning `ContinuousColorRampVM` by segment index.
 * The strip is framed above and below, with a closing side edge only for the first and last
 * segments. A thick line under the strip marks it as selected.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public class ContinuousColor : ColorRampColor
  {
    public ContinuousColor(int rampIdx, ContinuousColorRampVM ownerRamp)
      : base(0, rampIdx, ownerRamp)
    {
      // Fixed vertical position, just below the top of the preview.
      Y = 2;
    }

    public override void Update(int idx)
    {
      if (idx != -1)
        _Idx = idx;
      var parent = _OwnerRamp as ContinuousColorRampVM;
      X = parent.GetRampXOffset(_Idx);
      // The image is one unit wider than the segment's reported width.
      double width = parent.GetRampWidth(_Idx) + 1;

      // preview size
      var prevSize = _OwnerRamp.GetPreviewSize().Height;
      // The bottom strip of `StopColor._Height` (24) is left free for the stop markers. A 60-high
      // preview gives a 36-high strip.
      double height = prevSize - StopColor._Height;

      // A segment of reported width 0 yields width 1 here, so its image is cleared rather than
      // drawn.
      if (width < 2)
      {
        Preview = null;
        return;
      }

      System.Windows.Media.DrawingGroup group = new System.Windows.Media.DrawingGroup();

      // top & bottom lines
      System.Windows.Media.PathFigure path3 = new System.Windows.Media.PathFigure();
      path3.StartPoint = new System.Windows.Point(0, 0);
      path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(width, 0), true));
      System.Windows.Media.PathGeometry pathGeometry = new System.Windows.Media.PathGeometry();
      pathGeometry.Figures.Add(path3);
      // The top and bottom borders are always drawn. The left and right edges are added only at
      // the ends of the whole ramp, so neighbouring segments read as one continuous bar.
      group.Children.Add(new System.Windows.Media.GeometryDrawing(null, _BorderPen, pathGeometry));

      path3 = new System.Windows.Media.PathFigure();
      path3.StartPoint = new System.Windows.Point(0, height);
      path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(width, height), true));
      pathGeometry = new System.Windows.Media.PathGeometry();
      pathGeometry.Figures.Add(path3);
      group.Children.Add(new System.Windows.Media.GeometryDrawing(null, _BorderPen, pathGeometry));

      // first stop color ?
      if (parent.IsFirstContinuousColor(_Idx))
      {
        path3 = new System.Windows.Media.PathFigure();
        path3.StartPoint = new System.Windows.Point(0, 0);
        path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(0, height), true));
        pathGeometry = new System.Windows.Media.PathGeometry();
        pathGeometry.Figures.Add(path3);
        group.Children.Add(new System.Windows.Media.GeometryDrawing(null, _BorderPen, pathGeometry));
      }

      // last stop color ?
      if (parent.IsLastContinuousColor(_Idx))
      {
        path3 = new System.Windows.Media.PathFigure();
        path3.StartPoint = new System.Windows.Point(width, 0);
        path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(width, height), true));
        pathGeometry = new System.Windows.Media.PathGeometry();
        pathGeometry.Figures.Add(path3);
        group.Children.Add(new System.Windows.Media.GeometryDrawing(null, _BorderPen, pathGeometry));
      }

      // The gradient is added after the border drawings.
      ColorHelper.RampPreview(group, parent.GetRamp(_Idx), width, height);

      if (_IsSelected) // selection line below the ramp
      {
        // The selection line lies 3 below the strip, running from half a marker width (6) to the
        // right end. With height 36 it is at y 39.
        double selectPosY = height + 3;

        path3 = new System.Windows.Media.PathFigure();
        path3.StartPoint = new System.Windows.Point(StopColor._Width / 2, selectPosY);
        path3.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(width, selectPosY), true));
        pathGeometry = new System.Windows.Media.PathGeometry();
        pathGeometry.Figures.Add(path3);
        group.Children.Add(new System.Windows.Media.GeometryDrawing(null, _SelectionPen, pathGeometry));
      }

      Preview = new System.Windows.Media.DrawingImage(group);
    }
  }
}
