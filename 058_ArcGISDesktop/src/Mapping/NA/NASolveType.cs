namespace ArcGIS.Desktop.Mapping.NA
{
    /// <summary>
    /// Describes network analysis solve type.
    /// </summary>
    public enum NASolveType
    {
        /// <summary>
        /// The layer contains different solver types.
        /// </summary>
        Mixed = 0,

        /// <summary>
        /// No network analysis types.
        /// </summary>
        None = 1,

        /// <summary>
        /// A custom network analysis type.
        /// </summary>
        Custom = 2,

        /// <summary>
        /// Route network analysis type.
        /// </summary>
        Route = 3,

        /// <summary>
        /// Service area network analysis type.
        /// </summary>
        ServiceArea = 4,

        /// <summary>
        /// Closest facility network analysis type.
        /// </summary>
        ClosestFacility = 5,

        /// <summary>
        /// Origin destination cost matrix network analysis type.
        /// </summary>
        OriginDestinationCostMatrix = 6,

        /// <summary>
        /// Location allocation network analysis type.
        /// </summary>
        LocationAllocation = 7,

        /// <summary>
        /// Vehicle routing problem network analysis type.
        /// </summary>
        VehicleRoutingProblem = 8,

        /// <summary>
        /// Last mile delivery network analysis type.
        /// </summary>
        LastMileDelivery = 9,

        /// <summary>
        /// Waste collection network analysis type.
        /// </summary>
        WasteCollection = 10,
    }
}
