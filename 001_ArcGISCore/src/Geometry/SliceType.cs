
namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Slice type used in Geometry.Slice.
  /// </summary>
  [GISEnum]
	public enum SliceType
  {
		/// <summary>
		/// Slice into strips along X.
		/// </summary>
		Strips = 1,

		/// <summary>
		/// Slice into blocks (combination of Strips with X along Y).
		/// </summary>
		Blocks = 2,
	}
}
