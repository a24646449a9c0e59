using System;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  internal static partial class ColorHelper
  {
    /// <summary>The color's XML; none for no color.</summary>
    public static string ColorToXml(CIMColor color) => color == null ? null : XmlUtil.SerializeCartoXObject(color);

    /// <summary>The ramp drawn across the given size: one band a pixel column (at most 256 bands), its colors taken along it.</summary>
    public static ImageSource RampPreview(CIMColorRamp ramp, int width, int height)
    {
      var group = new DrawingGroup();
      RampPreview(group, ramp, width, height);
      return new DrawingImage(group);
    }

    /// <summary>
    /// The ramp with the part between from and to (fractions of its length) marked: framed with the pen and underlined with the
    /// brush.
    /// </summary>
    public static ImageSource RampPreview(CIMColorRamp ramp, int width, int height, double from, double to, Pen selectionPen, Brush selectionBrush)
    {
      var group = new DrawingGroup();
      RampPreview(group, ramp, width, height - 4);
      if (to > from)
      {
        var selected = new Rect(from * width, 0, (to - from) * width, height - 4);
        group.Children.Add(new GeometryDrawing(null, selectionPen, new RectangleGeometry(selected)));
        group.Children.Add(new GeometryDrawing(selectionBrush, null, new RectangleGeometry(new Rect(selected.X, height - 3, selected.Width, 3))));
      }
      return new DrawingImage(group);
    }

    /// <summary>Adds the ramp's bands to the drawing, from (0, 0) across the given size.</summary>
    public static void RampPreview(DrawingGroup group, CIMColorRamp ramp, double width, double height)
    {
      int bands = (int)Math.Max(1, Math.Min(256, Math.Ceiling(width)));
      var colors = ramp == null ? null : ColorFactory.Instance.GenerateColorsFromColorRamp(ramp, bands);
      if (colors == null || colors.Count == 0 || height <= 0)
        return;
      double bandWidth = width / colors.Count;
      for (int i = 0; i < colors.Count; i++)
      {
        var brush = new SolidColorBrush(UIColor(ColorToXml(colors[i])));
        // A band overlaps the next by a pixel so no seams show.
        group.Children.Add(new GeometryDrawing(brush, null, new RectangleGeometry(new Rect(i * bandWidth, 0, bandWidth + (i < colors.Count - 1 ? 1 : 0), height))));
      }
    }

    /// <summary>Adds a rectangle of the color (its RGB equivalent and alpha) of the given size at (0, 0), framed with the pen if any.</summary>
    public static void ColorPreview(DrawingGroup group, CIMColor color, Pen pen, int width, int height)
    {
      if (color == null || width <= 0 || height <= 0)
        return;
      var brush = new SolidColorBrush(UIColor(ColorToXml(color)));
      group.Children.Add(new GeometryDrawing(brush, pen, new RectangleGeometry(new Rect(0, 0, width, height))));
    }

    /// <summary>An opaque HSV color of any hue, its saturation and value from 30 to 100 (not too gray, not too dark).</summary>
    public static CIMHSVColor RandomHSV(Random rand) =>
      (CIMHSVColor)CIMColor.CreateHSVColor(rand.Next(0, 360), rand.Next(30, 101), rand.Next(30, 101), 100);

    /// <summary>The way round the hue circle from one color to the other that is the shorter: clockwise when the hue rises.</summary>
    public static PolarDirection ShortestHSVColorsPath(CIMColor from, CIMColor to)
    {
      double Hue(CIMColor c)
      {
        if (c is CIMHSVColor hsv)
          return hsv.H;
        var rgb = ColorFactory.Instance.ConvertToRGB(c);
        return rgb == null ? 0 : BaseColorEditorVM.ToHSV(rgb.R, rgb.G, rgb.B).h;
      }
      double rise = ((Hue(to) - Hue(from)) % 360 + 360) % 360;
      return rise <= 180 ? PolarDirection.Clockwise : PolarDirection.CounterClockwise;
    }
  }
}
