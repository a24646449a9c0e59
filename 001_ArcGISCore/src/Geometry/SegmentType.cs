
namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Esri.ArcGISRuntime segment types.
  /// </summary>
  [GISEnum]
	public enum SegmentType
  {
		/// <summary>
		/// LineSegment.
		/// </summary>
		Line = 0,

		/// <summary>
		/// CubicBezierSegment.
		/// </summary>
		Bezier = 1,

		/// <summary>
		/// EllipticArcSegment.
		/// </summary>
		EllipticArc = 2,
	}
}
