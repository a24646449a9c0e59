/*
 * How a network attribute is used: cost, descriptor, restriction or hierarchy, numbered 0 to 3.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum MapTransportationNetworkAttributeUsageType
{
	Cost,
	Descriptor,
	Restriction,
	Hierarchy
}
