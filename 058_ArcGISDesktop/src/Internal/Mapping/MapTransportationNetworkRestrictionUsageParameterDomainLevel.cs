/*
 * Low, medium and high levels for a restriction usage parameter, numbered 0 to 2 in rising order.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum MapTransportationNetworkRestrictionUsageParameterDomainLevel
{
	Low,
	Medium,
	High
}
