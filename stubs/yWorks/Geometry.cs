// Stand-in for the geometry types of the yFiles WPF graph library (yWorks.Geometry; not served by the
// package registry), written from the link chart (023) and knowledge graph (026) calls: points,
// sizes, rectangles and insets in world coordinates.
using System;
using System.Windows;

namespace yWorks.Geometry
{
  /// <summary>A point.</summary>
  public struct PointD : IEquatable<PointD>
  {
    public PointD(double x, double y)
    {
      X = x;
      Y = y;
    }

    public double X { get; }

    public double Y { get; }

    public PointD ToPointD() => this;

    public static implicit operator Point(PointD p) => new Point(p.X, p.Y);

    public static implicit operator PointD(Point p) => new PointD(p.X, p.Y);

    public static PointD operator +(PointD a, PointD b) => new PointD(a.X + b.X, a.Y + b.Y);

    public static PointD operator -(PointD a, PointD b) => new PointD(a.X - b.X, a.Y - b.Y);

    public static bool operator ==(PointD a, PointD b) => a.Equals(b);

    public static bool operator !=(PointD a, PointD b) => !a.Equals(b);

    internal double DistanceTo(PointD other) => Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y));

    public bool Equals(PointD other) => X == other.X && Y == other.Y;

    public override bool Equals(object obj) => obj is PointD p && Equals(p);

    public override int GetHashCode() => HashCode.Combine(X, Y);

    public override string ToString() => FormattableString.Invariant($"{X},{Y}");
  }

  /// <summary>A size.</summary>
  public struct SizeD : IEquatable<SizeD>
  {
    public SizeD(double width, double height)
    {
      Width = width;
      Height = height;
    }

    public double Width { get; }

    public double Height { get; }

    public static implicit operator Size(SizeD s) => new Size(Math.Max(0, s.Width), Math.Max(0, s.Height));

    public static implicit operator SizeD(Size s) => new SizeD(s.Width, s.Height);

    public bool Equals(SizeD other) => Width == other.Width && Height == other.Height;

    public override bool Equals(object obj) => obj is SizeD s && Equals(s);

    public override int GetHashCode() => HashCode.Combine(Width, Height);

    public static bool operator ==(SizeD a, SizeD b) => a.Equals(b);

    public static bool operator !=(SizeD a, SizeD b) => !a.Equals(b);
  }

  /// <summary>An axis-parallel rectangle.</summary>
  public struct RectD : IEquatable<RectD>
  {
    public RectD(double x, double y, double width, double height)
    {
      X = x;
      Y = y;
      Width = width;
      Height = height;
    }

    public RectD(PointD location, SizeD size) : this(location.X, location.Y, size.Width, size.Height)
    {
    }

    public RectD(RectD rectangle) : this(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height)
    {
    }

    public static RectD Empty => new RectD(0, 0, -1, -1);

    public double X { get; }

    public double Y { get; }

    public double Width { get; }

    public double Height { get; }

    public bool IsEmpty => Width < 0 || Height < 0;

    public PointD Center => new PointD(X + Width / 2, Y + Height / 2);

    public double CenterX => X + Width / 2;

    public double CenterY => Y + Height / 2;

    public PointD GetCenter() => Center;

    public RectD ToRectD() => this;

    public SizeD ToSizeD() => Size;

    public SizeD Size => new SizeD(Width, Height);

    internal double MaxY => Y + Height;

    public Rect ToRect() => IsEmpty ? Rect.Empty : new Rect(X, Y, Width, Height);

    public static implicit operator Rect(RectD r) => r.ToRect();

    public static implicit operator RectD(Rect r) => r.IsEmpty ? Empty : new RectD(r.X, r.Y, r.Width, r.Height);

    public bool Contains(PointD p) => !IsEmpty && p.X >= X && p.Y >= Y && p.X <= X + Width && p.Y <= MaxY;

    public bool Equals(RectD other) => X == other.X && Y == other.Y && Width == other.Width && Height == other.Height;

    public override bool Equals(object obj) => obj is RectD r && Equals(r);

    public override int GetHashCode() => HashCode.Combine(X, Y, Width, Height);

    public static bool operator ==(RectD a, RectD b) => a.Equals(b);

    public static bool operator !=(RectD a, RectD b) => !a.Equals(b);
  }

  /// <summary>Distances to the four sides of a rectangle.</summary>
  public struct InsetsD
  {
    public InsetsD(double all) : this(all, all, all, all)
    {
    }

    public InsetsD(double left, double top, double right, double bottom)
    {
      Left = left;
      Top = top;
      Right = right;
      Bottom = bottom;
    }

    public double Left { get; }

    public double Top { get; }

    public double Right { get; }

    public double Bottom { get; }
  }
}
