/*
 * Which kind of quantity an attribute unit measures: other (the zero default), time or distance.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum MapTransportationNetworkAttributeUnitsDomain
{
	Other,
	Time,
	Distance
}
