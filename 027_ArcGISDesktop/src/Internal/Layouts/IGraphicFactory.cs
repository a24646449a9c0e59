using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>
  /// Geometry methods return shapes that callers wrap in graphics or legend patches; only
  /// CreateLineArrow returns a finished graphic.
  /// </summary>
  public interface IGraphicFactory
  {
    /// <summary>
    /// The type selects one of the ShapeType values, which are not contiguous, so they can't be
    /// treated as an index range.
    /// </summary>
    Geometry CreateShape(ShapeType type, Geometry geometry);

    /// <summary>
    /// Rounding is an int and its units aren't stated here; the result is fitted to the envelope.
    /// </summary>
    Geometry CreateRoundedRectangle(Envelope envelope, int rounding);

    /// <summary>
    /// Returns a graphic rather than a geometry, unlike CreateBlockArrow; sizes are in points and
    /// the arrowhead comes from the named style item.
    /// </summary>
    CIMGraphic CreateLineArrow(Polyline line, bool isTwoSided = false,
      double arrowSizePts = 24.0, double lineWidthPts = 12.0,
      string styleName = "ArcGIS 2D", string styleItemName = "Arrowhead 6");

    /// <summary>
    /// Creates a geometry that represents an arrow on top of the given line.
    /// </summary>
    /// <param name="line">The input line, used to define the arrow.</param>
    /// <param name="isTwoSided">Determines whether the arrow has arrowheads on both ends.</param>
    /// <param name="unitCode">Specifies the units of <paramref name="arrowheadSizePts"/> and <paramref name="widthPts"/>.</param>
    /// <param name="arrowheadSizePts">Specifies the length of the arrowhead.</param>
    /// <param name="widthPts">The width of the line.</param>
    /// <param name="styleName">The name of the symbology style.</param>
    /// <param name="styleItemName">The name of the symbol to use.</param>
    Geometry CreateBlockArrow(Polyline line, bool isTwoSided, int unitCode, 
      double arrowheadSizePts = 24.0, double widthPts = 12.0, string styleName = "ArcGIS 2D", string styleItemName = "Arrowhead 6");

    /// <summary>
    /// Create geometry that can be used with custom nested legend patch symbol
    /// </summary>
    /// <param name="shape">A widely known shape such as a square or circle</param>
    /// <param name="envelope">The geometry area to which the shape should fit</param>
    Geometry CreateLegendPatchShape(PatchShape shape, Envelope envelope);
  }
}
