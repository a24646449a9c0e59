/*
 * Draws a line from a start point to an end point, finished by a filled arrowhead whose tip sits
 * 15 units back from the end along the line, with two barb points 10 units further back at 30
 * degrees either side of the line. The constructor sets a black stroke and fill with thickness 3,
 * then calls Recalculate. Recalculate stores the five points and invalidates the visual.
 * DefiningGeometry builds the shape only from those stored points, so the shape must be
 * recalculated whenever its endpoints move.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
  internal class DirectedLine : Shape
  {
    #region Properties
    internal Point StartPoint { get; set; }
    internal Point EndPoint { get; set; }
    internal Point ArrowheadPoint { get; set; }
    internal Point ArrowPoint1 { get; set; }
    internal Point ArrowPoint2 { get; set; }

    #endregion
    internal DirectedLine(double x1, double y1, double x2, double y2)
    {
      Stroke = Brushes.Black;
      StrokeThickness = 3;
      Fill = Brushes.Black;
      Recalculate(x1, y1, x2, y2);
    }

    internal void Recalculate(double x1, double y1, double x2, double y2)
    {
      // The barbs are 30 degrees off the line, and adding pi turns a direction around so it points
      // back toward the start.
      double anglePerpendicular1 = Math.PI / 6; //30 degrees
      double anglePerpendicular2 = Math.PI;
      double x_arrowhead, y_arrowhead, x_arrow1, y_arrow1, x_arrow2, y_arrow2;
      // Vertical lines use their own branch so that the Atan below never divides by zero; a
      // zero-length line also lands here. For (0,0) to (0,100) the tip is at y 85, and the barbs
      // are at x plus and minus 5 and y about 76.34.
      if (x1 == x2)
      {
        x_arrowhead = x1;     //arrowheadPoint
        x_arrow1 = x1 + 10 * Math.Sin(anglePerpendicular1);
        x_arrow2 = x1 - 10 * Math.Sin(anglePerpendicular1);
        //y_arrowhead depends on start and end point
        if (y1 > y2)
        {
          y_arrowhead = y2 + 15;
          y_arrow1 = y_arrowhead + 10 * Math.Cos(anglePerpendicular1);
          y_arrow2 = y_arrow1;
        }
        else
        {
          y_arrowhead = y2 - 15;
          y_arrow1 = y_arrowhead - 10 * Math.Cos(anglePerpendicular1);
          y_arrow2 = y_arrow1;
        }
      }
      else if (y1 == y2)
      {
        //x_arrowhead depends on start and end point
        if (x1 > x2)
        {
          x_arrowhead = x2 + 15;  //arrowheadPoint
          x_arrow1 = x_arrowhead + 10 * Math.Cos(anglePerpendicular1);
          x_arrow2 = x_arrow1;
        }
        else
        {
          x_arrowhead = x2 - 15;  //arrowheadPoint
          x_arrow1 = x_arrowhead - 10 * Math.Cos(anglePerpendicular1);
          x_arrow2 = x_arrow1;
        }
        y_arrowhead = y1;
        y_arrow1 = y1 + 10 * Math.Sin(anglePerpendicular1);
        y_arrow2 = y1 - 10 * Math.Sin(anglePerpendicular1);
      }
      else
      {
        // Atan returns only angles between minus and plus pi/2, so it loses the direction when the
        // line runs leftward; that case adds pi before stepping back from the end.
        double fPathangle = Math.Atan((y2 - y1) / (x2 - x1));
        if (x1 > x2)
        {
          x_arrowhead = x2 - 15 * Math.Cos(fPathangle + anglePerpendicular2);       //arrowheadPoint
          y_arrowhead = y2 - 15 * Math.Sin(fPathangle + anglePerpendicular2);

          x_arrow1 = x_arrowhead - 10 * Math.Cos(fPathangle + anglePerpendicular2 - anglePerpendicular1);
          y_arrow1 = y_arrowhead - 10 * Math.Sin(fPathangle + anglePerpendicular2 - anglePerpendicular1);

          x_arrow2 = x_arrowhead - 10 * Math.Cos(fPathangle + anglePerpendicular2 + anglePerpendicular1);
          y_arrow2 = y_arrowhead - 10 * Math.Sin(fPathangle + anglePerpendicular2 + anglePerpendicular1);
        }
        else
        {
          x_arrowhead = x2 - 15 * Math.Cos(fPathangle);       //arrowheadPoint
          y_arrowhead = y2 - 15 * Math.Sin(fPathangle);
          x_arrow1 = x_arrowhead - 10 * Math.Cos(fPathangle - anglePerpendicular1);
          y_arrow1 = y_arrowhead - 10 * Math.Sin(fPathangle - anglePerpendicular1);
          x_arrow2 = x_arrowhead - 10 * Math.Cos(fPathangle + anglePerpendicular1);
          y_arrow2 = y_arrowhead - 10 * Math.Sin(fPathangle + anglePerpendicular1);
        }
      }
      StartPoint = new Point(x1, y1);
      EndPoint = new Point(x2, y2);
      ArrowheadPoint = new Point(x_arrowhead, y_arrowhead);
      ArrowPoint1 = new Point(x_arrow1, y_arrow1);
      ArrowPoint2 = new Point(x_arrow2, y_arrow2);
      InvalidateVisual();
    }

    #region Overridden from Shape

    /// <summary>
    /// The figure runs from the start to the end, then through the tip and both barbs and back to
    /// the tip. It is closed, so a segment returns to the start, and the Fill colour fills the barb
    /// triangle.
    /// </summary>
    protected override Geometry DefiningGeometry
    {
      get
      {
        var polygon = new List<LineSegment>
        {
          new LineSegment(EndPoint, true),
          new LineSegment(ArrowheadPoint, true),
          new LineSegment(ArrowPoint1, true),
          new LineSegment(ArrowPoint2, true),
          new LineSegment(ArrowheadPoint, true)
        };

        return new PathGeometry(new Collection<PathFigure>(){
          new PathFigure(StartPoint, polygon, true)
        });
      }
    }

    #endregion Overridden From Shape
  }
}
