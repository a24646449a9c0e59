using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  internal static partial class ColorHelper
  {
    /// <summary>
    /// The checkerboard behind the color editor's previews, through which a transparent color shows: gray and white squares of
    /// 8 pixels.
    /// </summary>
    public static Brush BackgroundBrush()
    {
      var squares = new GeometryGroup();
      squares.Children.Add(new RectangleGeometry(new Rect(0, 0, 8, 8)));
      squares.Children.Add(new RectangleGeometry(new Rect(8, 8, 8, 8)));
      var drawing = new DrawingGroup();
      drawing.Children.Add(new GeometryDrawing(Brushes.White, null, new RectangleGeometry(new Rect(0, 0, 16, 16))));
      drawing.Children.Add(new GeometryDrawing(Brushes.LightGray, null, squares));
      var brush = new DrawingBrush(drawing)
      {
        TileMode = TileMode.Tile,
        Viewport = new Rect(0, 0, 16, 16),
        ViewportUnits = BrushMappingMode.Absolute
      };
      brush.Freeze();
      return brush;
    }
  }
}
