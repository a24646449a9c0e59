
namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Indicates you are operating on a x, y, z, or m array.
  /// </summary>
  [GISEnum]
	internal enum WhichCoordinate
  {
		/// <summary>
		/// X-coordinate.
		/// </summary>
		X = 0,

		/// <summary>
		/// Y-coordinate.
		/// </summary>
		Y = 1,

		/// <summary>
		/// Z-coordinate.
		/// </summary>
		Z = 2,

		/// <summary>
		/// M-coordinate.
		/// </summary>
		M = 3,

		/// <summary>
		/// ID-coordinate.
		/// </summary>
		ID = 4
	}
}
