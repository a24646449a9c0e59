using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Core.DeviceLocation;

namespace ArcGIS.Desktop.Core.DeviceLocation
{
    /// <summary>
    /// Common base class for snapshot types
    /// </summary>
    public abstract class Snapshot
    {
        /// <summary>
        /// Returns the position as a projected map point.
        /// </summary>
        /// <returns>Position as a MapPoint</returns>
        public abstract MapPoint GetPositionAsMapPoint();

        /// <summary>
        /// Get: Position (lat/long/alt) stored as a coordinate3D.
        /// </summary>
        public abstract Coordinate3D? Position { get; }

        /// <summary>
        /// Get: Estimated horizontal accuracy (in meters)
        /// </summary>
        public abstract double? HorizontalAccuracy { get; internal set; }

        /// <summary>
        /// Get: Estimated vertical accuracy (in meters)
        /// </summary>
        public abstract double? VerticalAccuracy { get; internal set; }
    }
}
