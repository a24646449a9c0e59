namespace ArcGIS.Desktop.Analyst3D
{
	/// <summary>
	/// The predefined LAS point filters of the filter gallery. The gallery adds its items in this
	/// order and casts the matched choice to its selected index, so allPoints is 0 and none (no
	/// predefined filter matches) is -1.
	/// </summary>
	internal enum LasPointFilterChoice
	{
		none = -1,
		allPoints = 0,
		ground = 1,
		nonGround = 2,
		firstReturnPoints = 3,
		customFilters = 4,
	}
}
