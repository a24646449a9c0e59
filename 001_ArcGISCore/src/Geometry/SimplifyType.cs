
namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Simple modes used by Polygon.Simplify and Polyline.Simplify.
  /// </summary>
  [GISEnum]
	public enum SimplifyType
  {
		/// <summary>
		/// Simple for a network feature class (endpoint must fall on top of other vertices).
		/// </summary>
		Network = 0,

		/// <summary>
		/// Simple for a coverage or junction feature class (overlaps, self-intersections, non-meeting endpoints are illegal).
		/// </summary>
		Planar,

		/// <summary>
		/// Only checks for overlap and self-intersection.
		/// </summary>
		Nonplanar
	};
}
