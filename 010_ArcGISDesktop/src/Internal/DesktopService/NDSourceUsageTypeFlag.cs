using System;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// Flags that indicate a network dataset source usage.
    /// </summary>
    [Flags]
    public enum NDSourceUsageTypeFlag
    {
        /// <summary>
        /// No network dataset usage.
        /// </summary>
        None = 0,

        /// <summary>
        /// Network source usage.
        /// </summary>
        NetworkSource = 1 << 0,

        /// <summary>
        /// Time zone table usage.
        /// </summary>
        TimeZoneTable = 1 << 1,

        /// <summary>
        /// Directions streets landmarks table usage.
        /// </summary>
        DirectionsStreetsLandmarksTable = 1 << 2,

        /// <summary>
        /// Directions streets signpost table usage.
        /// </summary>
        DirectionsStreetsSignpostTable = 1 << 3,

        /// <summary>
        /// Directions streets road splits table usage.
        /// </summary>
        DirectionsStreetsRoadSplitsTable = 1 << 4,

        /// <summary>
        /// Historical traffic profiles table usage.
        /// </summary>
        HistoricalTrafficProfilesTable = 1 << 5,

        /// <summary>
        /// Historical traffic streets profiles join table usage.
        /// </summary>
        HistoricalTrafficStreetsProfilesJoinTable = 1 << 6,

        /// <summary>
        /// Live traffic streets TMC join table usage.
        /// </summary>
        LiveTrafficStreetsTMCJoinTable = 1 << 7,
    }
}
