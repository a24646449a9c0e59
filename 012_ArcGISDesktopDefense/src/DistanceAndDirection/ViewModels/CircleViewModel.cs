using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Defense.Common.Enums;
using ArcGIS.Desktop.Defense.DistanceAndDirection.Enums;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Defense.DistanceAndDirection.ViewModels
{
    /// <summary>
    /// A geodesic circle around a center point, from its radius or its diameter.
    /// </summary>
    internal class CircleViewModel : DistanceAndDirectionViewModelBase
    {
        internal const uint VertexCount = 360;

        public CircleFromTypes CircleType { get; set; } = CircleFromTypes.Radius;
        /// <summary>The radius or the diameter (CircleType), in LineDistanceType.</summary>
        public double Distance { get; set; }

        /// <summary>Builds the circle; unless it is only feedback, stores it as a feature.</summary>
        public async Task<Geometry> CreateCircle(bool isFeedback)
        {
            double radius = CircleType == CircleFromTypes.Diameter ? Distance / 2 : Distance;
            var parameter = new GeodesicEllipseParameter
            {
                Center = Point1.Coordinate2D,
                AxisDirection = 0,
                LinearUnit = GetLinearUnit(LineDistanceType),
                OutGeometryType = GeometryType.Polygon,
                SemiAxis1Length = radius,
                SemiAxis2Length = radius,
                VertexCount = VertexCount
            };
            Geometry circle = await QueuedTask.Run(() => GeometryEngine.Instance.GeodesicEllipse(parameter, Point1.SpatialReference));
            if (!isFeedback)
                await AddFeatureAsync(circle);
            return circle;
        }

        /// <summary>Clears the center and distance; with resetTypes also the circle type and unit.</summary>
        public void Reset(bool resetTypes)
        {
            Point1 = null;
            HasPoint1 = false;
            Distance = 0;
            if (resetTypes)
            {
                CircleType = CircleFromTypes.Radius;
                LineDistanceType = DistanceTypes.Meters;
            }
        }
    }
}
