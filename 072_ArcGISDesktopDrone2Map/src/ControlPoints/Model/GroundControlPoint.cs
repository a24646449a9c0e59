using ArcGIS.Core.Geometry;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Model
{
    /// <summary>
    /// A surveyed point on the ground (a ground control point or a check point).
    /// </summary>
    internal class GroundControlPoint : SpatialControlPoint
    {
        [JsonConstructor]
        internal GroundControlPoint(double lat = 0d, double lon = 0d, double altitude = 0d, SpatialReference sr = null)
          : base(lat, lon, altitude, sr)
        {
        }
    }
}
