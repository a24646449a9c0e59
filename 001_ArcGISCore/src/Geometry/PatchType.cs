
namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Individual patch types.
  /// </summary>
  [GISEnum]
	public enum PatchType
  {
		/// <summary>
		/// Triangle strip - the ring order is inverted for odd tris.
		/// </summary>
		TriangleStrip = 0,

		/// <summary>
		/// Triangle fan patch.
		/// </summary>
		TriangleFan,

		/// <summary>
		/// First ring of a polygon.
		/// </summary>
		FirstRing = 4,

		/// <summary>
		/// Ring of a polygon.
		/// </summary>
		Ring = 5,

		/// <summary>
		/// Individual triangles.
		/// </summary>
		Triangles = 6,
	}
}
