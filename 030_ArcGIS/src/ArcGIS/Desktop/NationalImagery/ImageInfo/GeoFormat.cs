/*
 * Coordinate display formats: two latitude and longitude forms, UTM and MGRS. LatLonDeg is 0 and
 * the default.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using DayOfWeek = System.DayOfWeek;

namespace ArcGIS.Desktop.NationalImagery.ImageInfo
{
	public enum GeoFormat
	{
		LatLonDeg,
		LatLonDMS,
		UTM,
		MGRS
	}
}
