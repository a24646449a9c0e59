/*
 * Numbered sketch options: segment constructor kinds, follow-feature make and placement modes,
 * snap request kinds and snap tolerance units. Every value is written out, so the numbers hold if
 * members are reordered.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Sketch segment constructor types
  /// </summary>
  public enum SketchSegmentConstructorType
  {
    Line = 0,
    Arc = 1,
    EndPointArc = 2,
    /// <summary>
    /// CircularTangentToPrevious shares value 3, so a switch cannot tell the two apart and ToString
    /// may return either name.
    /// </summary>
    TangentArc = 3,
    Bezier = 4,
    /// <summary>
    /// Midpoint is 9, which leaves 5 to 8 with no named constructor.
    /// </summary>
    Midpoint = 9,
    // A circular arc tangent to the previous segment, as the layout's arc tool names it.
    CircularTangentToPrevious = TangentArc
  }

  public enum esriSketchFollowFeatureMakeMode
  {
    esriSketchFollowFeatureMakeParallel = 0,
    esriSketchFollowFeatureMakePerpendicular = 1,
    esriSketchFollowFeatureMakeCurved = 2,
    esriSketchFollowFeatureMakeFromFeature = 3
  }

  public enum esriSketchFollowFeaturePlacementMode
  {
    esriSketchFollowFeaturePlacementTop = 0,
    esriSketchFollowFeaturePlacementCenter = 1,
    esriSketchFollowFeaturePlacementBaseline = 2,
    esriSketchFollowFeaturePlacementBottom = 3,
    esriSketchFollowFeaturePlacementCursor = 4
  }

  public enum esriSnapRequestType
  {
    esriSnapRequestTypeNone = 0,
    esriSnapRequestTypeGeometricSnapping = 1,
    esriSnapRequestTypeVisualSnapping = 2
  }

  public enum esriSnapXYToleranceUnit
  {
    /// <summary>
    /// Numbering starts at 1, so default(esriSnapXYToleranceUnit), which is 0, names no member.
    /// </summary>
    esriSnapXYToleranceUnitPixel = 1,
    esriSnapXYToleranceUnitMap = 2
  }
}
