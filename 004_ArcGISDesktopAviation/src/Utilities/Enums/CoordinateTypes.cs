/*
 * Coordinate formats whose Description attributes equal their names; unlike CoordinateType, the
 * values are implicit, so MGRS is 3.
 */
using ArcGIS.Desktop.Aviation.Controls.QueryBuilder;
using System.ComponentModel;

namespace ArcGIS.Desktop.Aviation.Utilities.Enums
{
	public enum CoordinateTypes
	{
		[Description("DD")]
		DD,
		[Description("DDM")]
		DDM,
		[Description("DMS")]
		DMS,
		[Description("MGRS")]
		MGRS,
		[Description("USNG")]
		USNG,
		[Description("UTM")]
		UTM
	}
}
