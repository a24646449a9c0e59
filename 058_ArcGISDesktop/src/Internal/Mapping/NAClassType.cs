/*
 * Network analysis class types, with None at 0 and the rest numbered by position. The prefix
 * before the underscore groups related members, and inserting one renumbers every member after it.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum NAClassType
{
	None,
	MIX_Barriers_Point,
	MIX_Barriers_Line,
	MIX_Barriers_Polygon,
	RTE_Stops,
	RTE_Routes,
	SA_Facilities,
	SA_Polygons,
	SA_Lines,
	CF_Facilities,
	CF_Incidents,
	CF_Routes,
	OD_Origins,
	OD_Destinations,
	OD_Lines,
	LA_Facilities,
	LA_DemandPoints,
	LA_Lines,
	VRP_Orders,
	VRP_Stops,
	VRP_Breaks,
	VRP_Depots,
	VRP_DepotVisits,
	VRP_Renewals,
	VRP_RenewalVisits,
	VRP_Routes,
	VRP_Routes_Polygon,
	VRP_Routes_Line,
	VRP_Zones,
	VRP_RouteZones,
	VRP_OrderSpecialties,
	VRP_OrderPairs,
	VRP_RouteSpecialties,
	VRP_RouteRenewals
}
