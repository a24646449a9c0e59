
namespace ArcGIS.Core.Geometry
{
/// <summary>
/// !!! This subject to deletion in the future !!!
/// </summary>
  [GISEnum]
	public enum PositiveDirection
	{
		/// <summary>
		/// Zero means no direction is set; Up and Down differ only in sign, so code may multiply by
		/// this value.
		/// </summary>
		None = 0,
		Up = 1,
		Down = -1,
	}
}
