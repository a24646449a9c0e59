namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>
  /// Shapes that can be created by a graphic factory.
  /// </summary>
  public enum ShapeType : int
  {
    /// <summary>
    /// A triangle.
    /// </summary>
    Triangle = 10,
    /// <summary>
    /// A right triangle.
    /// </summary>
    RightTriangle = 11,
    /// <summary>
    /// A cross.
    /// </summary>
    Cross = 12,
    /// <summary>
    /// An X.
    /// </summary>
    X = 13,
    /// <summary>
    /// A half circle.
    /// </summary>
    HalfCircle = 16,
    /// <summary>
    /// A rectangle with rounded corners.
    /// </summary>
    RoundedRectangle = 14,
    /// <summary>
    /// A cloud.
    /// </summary>
    Cloud = 17,
    /// <summary>
    /// A block arrow.
    /// </summary>
    BlockArrow = 22,
    /// <summary>
    /// A block arrow with arrowheads on both ends.
    /// </summary>
    BlockDoubleArrow = 23,
  }
}
