using System;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>An axis-aligned rectangle in doubles (screen overlay units): its left/top corner and its size.</summary>
  internal struct RectangleD
  {
    public RectangleD(double left, double top, double width, double height)
    {
      Left = left;
      Top = top;
      Width = width;
      Height = height;
    }

    public double Left { get; }
    public double Top { get; }
    public double Width { get; }
    public double Height { get; }
    public double Right => Left + Width;
    public double Bottom => Top + Height;
    public Vector TopLeft => new Vector(Left, Top);
    public Vector Center => new Vector(Left + Width / 2, Top + Height / 2);

    /// <summary>Whether the point lies in the rectangle grown by inflate on every side (a negative inflate shrinks it).</summary>
    public bool Contains(Vector point, double inflate = 0) =>
      point.X >= Left - inflate && point.X <= Right + inflate && point.Y >= Top - inflate && point.Y <= Bottom + inflate;

    /// <summary>The axis-aligned bounds of the rectangle's four corners put through the transform.</summary>
    public RectangleD Transform(Matrix transform)
    {
      var corners = new[] { new Vector(Left, Top), new Vector(Right, Top), new Vector(Left, Bottom), new Vector(Right, Bottom) };
      double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
      foreach (var corner in corners)
      {
        var p = ScreenOverlayHelpers.TransformPoint(transform, corner);
        minX = Math.Min(minX, p.X);
        minY = Math.Min(minY, p.Y);
        maxX = Math.Max(maxX, p.X);
        maxY = Math.Max(maxY, p.Y);
      }
      return new RectangleD(minX, minY, maxX - minX, maxY - minY);
    }
  }
}
