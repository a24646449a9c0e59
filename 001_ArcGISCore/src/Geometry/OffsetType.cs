
namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Offset type used in Polyline.Offset and Polygon.Offset.
  /// </summary>
  [GISEnum]
	public enum OffsetType
  {
		/// <summary>
		/// Square corners - only valid for polylines.
		/// </summary>
		Square = 0x00000001,

		/// <summary>
		/// Mitered corners.
		/// </summary>
		Miter = 0x00000002,

		/// <summary>
		/// Bevel corners.
		/// </summary>
		Bevel = 0x00000004,

		/// <summary>
		/// Round corners.
		/// </summary>
		Round = 0x00000008
	};
}
