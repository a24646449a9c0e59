/*
 * Tests whether a layer, or any layer nested in a group, is a polygon feature layer, and draws a
 * geometry as a small WPF picture. Points become dots and multipart shapes become connected
 * segment paths, filled gray for polygons, all fitted into the requested box and frozen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using Geometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Desktop.Internal.Mapping
{
  internal static partial class MappingHelpers
  {
    /// <summary>A polygon feature layer, or a group of layers holding one.</summary>
    internal static bool IsValidPolygonLayer(MapMember mapMember) =>
      mapMember is FeatureLayer featureLayer ? featureLayer.ShapeType == mitaDorType.mitaDorPolygon
      : mapMember is CompositeLayer composite && composite.Layers.Any(IsValidPolygonLayer);

    /// <summary>
    /// A frozen picture of the geometry fitted to width by height: its parts drawn as lines
    /// (polygons filled), or with a point symbol its points as dots; null for an empty geometry.
    /// </summary>
    internal static ImageSource GetImageSourceFromGeometry(Geometry geometry, CIMSymbol symbol, int width, int height)
    {
      if (geometry == null || geometry.IsEmpty)
        return null;
      var extent = geometry.Extent;
      // One scale for both axes keeps the shape's proportions, and the 1e-9 floor stops a flat
      // extent from dividing by zero. Example: a 200 by 100 extent in a 50 by 50 box takes
      // min(0.25, 0.5) = 0.25.
      double scale = Math.Min(width / Math.Max(extent.Width, 1e-9), height / Math.Max(extent.Height, 1e-9));
      // Moves the extent's top-left corner to the origin and flips Y, since screen Y grows
      // downward.
      Point place(MapPoint p) => new Point((p.X - extent.XMin) * scale, (extent.YMax - p.Y) * scale);

      var shape = new GeometryGroup();
      if (symbol is CIMPointSymbol || !(geometry is Multipart))
      {
        var points = geometry is Multipoint multipoint ? multipoint.Points : geometry is Multipart part ? part.Points : (IEnumerable<MapPoint>)new[] { geometry as MapPoint };
        foreach (var point in points.Where(p => p != null))
          shape.Children.Add(new EllipseGeometry(place(point), 2, 2));
      }
      else
      {
        var stream = new StreamGeometry();
        using (var context = stream.Open())
          foreach (var segments in ((Multipart)geometry).Parts)
          {
            bool first = true;
            foreach (var segment in segments)
            {
              // Each part opens its own figure at its first segment's start; polygon figures are
              // filled and closed.
              if (first)
                context.BeginFigure(place(segment.StartPoint), geometry is Polygon, geometry is Polygon);
              first = false;
              context.LineTo(place(segment.EndPoint), true, false);
            }
          }
        shape.Children.Add(stream);
      }
      var image = new DrawingImage(new GeometryDrawing(geometry is Polygon ? Brushes.Gray : Brushes.Black, new Pen(Brushes.Black, 1), shape));
      image.Freeze();
      return image;
    }
  }
}
