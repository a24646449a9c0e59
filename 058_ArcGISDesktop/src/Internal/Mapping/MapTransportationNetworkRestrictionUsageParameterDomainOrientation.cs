/*
 * Whether a restriction prohibits, avoids or prefers, with Prohibited as the zero default.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum MapTransportationNetworkRestrictionUsageParameterDomainOrientation
{
	Prohibited,
	Avoid,
	Prefer
}
