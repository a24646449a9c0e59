using ArcGIS.Core.SystemCore;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// Describes the type of unit.
	/// This value should never be Grid since we dont
	/// support grid projections yet.
	/// </summary>
	[GISEnum]
	public enum UnitType
	{
		/// <summary>
		/// No Unit.
		/// </summary>
		None = -1,

		/// <summary>
		/// Angular Unit.
		/// </summary>
		Angular = 0,

		/// <summary>
		/// Area Unit.
		/// </summary>
		Area = 1,

		/// <summary>
		/// Linear Unit.
		/// </summary>
		Linear = 2,

		/// <summary>
		/// Grid Unit (Do not use).
		/// </summary>
		Grid = 3,

		/// <summary>
		/// Cartesian Unit.
		/// </summary>
		Cartesian = 4,

		/// <summary>
		/// The margin and multi-unit kinds (a map series' or auto camera's margin, a multi-unit value): unknown,
		/// map units, page units or a percent; the input's item kinds name the same three.
		/// </summary>
		Unknown = 5,
		Map = 6,
		Page = 7,
		Percent = 8,
		MapUnit = Map,
		PageUnit = Page,
		PercentUnit = Percent
	}
}
