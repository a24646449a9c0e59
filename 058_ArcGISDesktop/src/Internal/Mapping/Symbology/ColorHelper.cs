using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>Describes and draws CIM colors for the color controls.</summary>
  internal static partial class ColorHelper
  {
    /// <summary>The color's model and values ("RGB: 255, 0, 0"), with its transparency on a second line when asked.</summary>
    public static string ColorDescription(CIMColor color, bool withTransparency)
    {
      string model = color switch
      {
        CIMRGBColor => SymbolRes.ColorModel_RGB,
        CIMCMYKColor => SymbolRes.ColorModel_CMYK,
        CIMHSVColor => SymbolRes.ColorModel_HSV,
        CIMHSLColor => SymbolRes.ColorModel_HSL,
        CIMGrayColor => SymbolRes.ColorModel_Gray,
        CIMLABColor => SymbolRes.ColorModel_LAB,
        CIMSpotColor => SymbolRes.ColorModel_Spot,
        _ => color.GetType().Name,
      };
      // The values end with the alpha, which the transparency line tells.
      var all = color.Values ?? new double[0];
      var values = all.Take(all.Length > 1 ? all.Length - 1 : all.Length).Select(v => v.ToString("0.##", CultureInfo.CurrentCulture));
      string text = model + ": " + string.Join(", ", values);
      if (withTransparency)
        text += "\n" + SymbolRes.Transparency + " " + (100 - color.Alpha).ToString("0.##", CultureInfo.CurrentCulture) + "%";
      return text;
    }

    /// <summary>A filled rectangle of the color (its RGB equivalent and alpha), the given size; none for no color or no size.</summary>
    public static ImageSource ColorPreview(CIMColor color, int width, int height)
    {
      if (color == null || width <= 0 || height <= 0)
        return null;
      var rgb = ColorFactory.Instance.ConvertToRGB(color);
      if (rgb == null)
        return null;
      var brush = new SolidColorBrush(Color.FromArgb((byte)(rgb.Alpha * 255 / 100), (byte)rgb.R, (byte)rgb.G, (byte)rgb.B));
      var image = new DrawingImage(new GeometryDrawing(brush, new Pen(Brushes.Gray, 1), new RectangleGeometry(new Rect(0, 0, width, height))));
      image.Freeze();
      return image;
    }
  }
}
