using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal static partial class ScreenOverlayHelpers
  {
    /// <summary>
    /// Gives the shape overlay's polygon the shape asked for, in the extent the polygon has: the
    /// extent itself, the ellipse inside it, or an arrow pointing right across it.
    /// </summary>
    public static Task BuildPoygonShape(CIMPolygonGraphic graphic, OverlayShapeType shapeType)
    {
      return QueuedTask.Run(() =>
      {
        var extent = graphic?.Polygon?.Extent;
        if (extent == null || extent.IsEmpty)
          return;
        double xMin = extent.XMin, yMin = extent.YMin, w = extent.Width, h = extent.Height;
        var points = new List<Coordinate2D>();
        switch (shapeType)
        {
          case OverlayShapeType.Rectangle:
            points.AddRange(new[] { new Coordinate2D(xMin, yMin), new Coordinate2D(xMin, yMin + h),
              new Coordinate2D(xMin + w, yMin + h), new Coordinate2D(xMin + w, yMin) });
            break;
          case OverlayShapeType.Ellipse:
            for (int i = 0; i < 72; i++)
            {
              double a = 2 * Math.PI * i / 72;
              points.Add(new Coordinate2D(xMin + w / 2 * (1 + Math.Cos(a)), yMin + h / 2 * (1 + Math.Sin(a))));
            }
            break;
          case OverlayShapeType.Arrow:
            // The shaft takes half the height and two thirds of the width; the head the rest.
            double xHead = xMin + w * 2 / 3;
            points.AddRange(new[] { new Coordinate2D(xMin, yMin + h / 4), new Coordinate2D(xMin, yMin + h * 3 / 4),
              new Coordinate2D(xHead, yMin + h * 3 / 4), new Coordinate2D(xHead, yMin + h), new Coordinate2D(xMin + w, yMin + h / 2),
              new Coordinate2D(xHead, yMin), new Coordinate2D(xHead, yMin + h / 4) });
            break;
        }
        graphic.Polygon = PolygonBuilderEx.CreatePolygon(points, graphic.Polygon.SpatialReference);
      });
    }
  }
}
