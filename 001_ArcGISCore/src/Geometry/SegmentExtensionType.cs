
namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// Segment extension types used by Polyline.Extend.
	/// </summary>
	[GISEnum]
	public enum SegmentExtensionType
	{
		/// <summary>
		/// Extend using none.
		/// </summary>
		NoExtension = 0,
		/// <summary>
		/// Extend at the start of the polyline using a tangent.
		/// </summary>
		ExtendTangentAtFrom = 1,
		/// <summary>
		/// Extend at the start of the polyline using the existing embedded segment.
		/// </summary>
		ExtendEmbeddedAtFrom = 2,
		/// <summary>
		/// Extend at the end of the polyline using a tangent.
		/// </summary>
		ExtendTangentAtTo = 4,
		/// <summary>
		/// Extend at the end of the polyline using the existing embedded segment.
		/// </summary>
		ExtendEmbeddedAtTo = 8,
		/// <summary>
		/// Extend at both ends of the polyline using tangents.
		/// </summary>
		ExtendTangents = ExtendTangentAtFrom | ExtendTangentAtTo,
		/// <summary>
		/// Extend at both ends of the polyline using the existing embedded segment.
		/// </summary>
		ExtendEmbedded = ExtendEmbeddedAtFrom | ExtendEmbeddedAtTo
	}
}
