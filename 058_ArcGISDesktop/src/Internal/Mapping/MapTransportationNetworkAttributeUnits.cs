/*
 * Units for network attributes with explicit, grouped values: distances and degrees run 1 to 12,
 * times 20 to 23, speeds 30 and 31, and 2 is unused.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum MapTransportationNetworkAttributeUnits
{
	Unknown = 0,
	Inches = 1,
	Feet = 3,
	Yards = 4,
	Miles = 5,
	NauticalMiles = 6,
	Millimeters = 7,
	Centimeters = 8,
	Meters = 9,
	Kilometers = 10,
	DecimalDegrees = 11,
	Decimeters = 12,
	Seconds = 20,
	Minutes = 21,
	Hours = 22,
	Days = 23,
	MilesPerHour = 30,
	KilometersPerHour = 31
}
