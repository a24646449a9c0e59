
namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Segment builder type used in SegmentBuilder.
  /// </summary>
  [GISEnum]
	internal enum SegmentBuilderType
  {
		/// <summary>
		/// LineSegment.
		/// </summary>
		Line = 0,

		/// <summary>
		/// CubicBezierSegment.
		/// </summary>
		CubicBezier = 1,

		/// <summary>
		/// EllipticArcSegment.
		/// </summary>
		EllipticArc = 2,
	}
}
