namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Defines how the origins and destinations are combined when using multiple entities.
	/// </summary>
	public enum FilteredFindPathsEntityUsage
	{
		/// <summary>
		/// Find paths between any of the origins and any of the destinations.
		/// </summary>
		AnyOriginAnyDestination = 0,

		/// <summary>
		/// Find paths between any of the origins and all of the destinations.
		/// </summary>
		AnyOriginAllDestinations = 1,

		/// <summary>
		/// Find paths between all of the origins and any of the destinations.
		/// </summary>
		AllOriginsAnyDestination = 2,

		/// <summary>
		/// Find paths between all of the origins and all of the destinations.
		/// </summary>
		AllOriginsAllDestinations = 3
	}
}
