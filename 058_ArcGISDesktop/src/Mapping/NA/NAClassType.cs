namespace ArcGIS.Desktop.Mapping.NA
{
	/// <summary>
	/// Network analysis class types.
	/// </summary>
	public enum NAClassType
	{
		/// <summary>
		/// An unknown NAClass type is either not an NAClass or is an NAClass being used with a new solver and the extension hasn't been updated.
		/// </summary>
		None = 0,
		// Barriers
		/// <summary>
		/// The MIX_Barriers_Point NAClass.</summary>
		MIX_Barriers_Point,
		/// <summary>
		/// The MIX_Barriers_Line NAClass.</summary>
		MIX_Barriers_Line,
		/// <summary>
		/// The MIX_Barriers_Polygon NAClass.</summary>
		MIX_Barriers_Polygon,

		// Route
		/// <summary>
		/// The RTE_Stops NAClass.</summary>
		RTE_Stops,
		/// <summary>
		/// The RTE_Routes NAClass.</summary>
		RTE_Routes,

		// Service Area
		/// <summary>
		/// The SA_Facilities NAClass.</summary>
		SA_Facilities,
		/// <summary>
		/// The SA_Polygons NAClass.</summary>
		SA_Polygons,
		/// <summary>
		/// The SA_Lines NAClass.</summary>
		SA_Lines,

		// Closest Facility
		/// <summary>
		/// The CF_Facilities NAClass.</summary>
		CF_Facilities,
		/// <summary>
		/// The CF_Incidents NAClass.</summary>
		CF_Incidents,
		/// <summary>
		/// The CF_Routes NAClass.</summary>
		CF_Routes,

		// OD Cost Matrix
		/// <summary>
		/// The OD_Origins NAClass.</summary>
		OD_Origins,
		/// <summary>
		/// The OD_Destinations NAClass.</summary>
		OD_Destinations,
		/// <summary>
		/// The OD_Lines NAClass.</summary>
		OD_Lines,

		// Location-Allocation
		/// <summary>
		/// The LA_Facilities NAClass.</summary>
		LA_Facilities,
		/// <summary>
		/// The LA_DemandPoints NAClass.</summary>
		LA_DemandPoints,
		/// <summary>
		/// The LA_Lines NAClass.</summary>
		LA_Lines,

		// VRP
		/// <summary>
		/// The VRP_Orders NAClass.</summary>
		VRP_Orders,
		/// <summary>
		/// The VRP_Depots NAClass.</summary>
		VRP_Depots,
		/// <summary>
		/// The VRP_Routes NAClass.</summary>
		VRP_Routes,
		/// <summary>
		/// The VRP_Breaks NAClass.</summary>
		VRP_Breaks,
		/// <summary>
		/// The VRP_RouteSpecialties NAClass.</summary>
		VRP_RouteSpecialties,
		/// <summary>
		/// The VRP_OrderSpecialties NAClass.</summary>
		VRP_OrderSpecialties,
		/// <summary>
		/// The VRP_RouteZones NAClass.</summary>
		VRP_RouteZones,
		/// <summary>
		/// The VRP_OrderPairs NAClass.</summary>
		VRP_OrderPairs,
		/// <summary>
		/// The VRP_RouteRenewals NAClass.</summary>
		VRP_RouteRenewals,
		/// <summary>
		/// The VRP_DepotVisits NAClass.</summary>
		VRP_DepotVisits
	}
}
