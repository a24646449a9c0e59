using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Defense.Common.Enums;
using ArcGIS.Desktop.Defense.DistanceAndDirection.Enums;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Defense.DistanceAndDirection.ViewModels
{
    /// <summary>
    /// A geodesic line from two points, or from a start point, a distance and an azimuth.
    /// </summary>
    internal class LinesViewModel : DistanceAndDirectionViewModelBase
    {
        /// <summary>The densification step of the lines, in meters.</summary>
        private const double DensifyLength = 1000;

        public LineFromTypes LineFromType { get; set; } = LineFromTypes.Points;
        public AngularTypes LineAzimuthType { get; set; } = AngularTypes.Degrees;
        public MapPoint Point2 { get; set; }
        /// <summary>In LineDistanceType.</summary>
        public double Distance { get; set; }
        /// <summary>In LineAzimuthType, clockwise from north.</summary>
        public double Azimuth { get; set; }

        /// <summary>
        /// Brings the values that follow from the others up to date: the end point from the distance
        /// and azimuth, or the distance and azimuth from the two points.
        /// </summary>
        public void UpdateFeedback()
        {
            if (Point1 == null)
                return;
            if (LineFromType == LineFromTypes.BearingAndDistance)
            {
                Point2 = MovePoint(Point1, ToMeters(Distance), ToDegrees(Azimuth, LineAzimuthType));
            }
            else if (Point2 != null)
            {
                double meters = GeometryEngine.Instance.GeodeticDistanceAndAzimuth(Point1, Point2, GeodeticCurveType.Geodesic, out double azimuth12, out _);
                Distance = GetLinearUnit(LineDistanceType).ConvertFromMeters(meters);
                Azimuth = azimuth12 / ToDegrees(1, LineAzimuthType);
            }
        }

        /// <summary>Builds the line, stores it as a feature and returns it.</summary>
        public async Task<Geometry> CreatePolyline()
        {
            Polyline line = await QueuedTask.Run(() => LineFromType == LineFromTypes.BearingAndDistance
                ? GeometryEngine.Instance.ConstructGeodeticLineFromDistance(GeodeticCurveType.Geodesic, Point1, ToMeters(Distance),
                    ToDegrees(Azimuth, LineAzimuthType), LinearUnit.Meters, CurveDensifyMethod.ByLength, DensifyLength)
                : GeometryEngine.Instance.ConstructGeodeticLineFromPoints(GeodeticCurveType.Geodesic, Point1, Point2,
                    LinearUnit.Meters, CurveDensifyMethod.ByLength, DensifyLength));
            await AddFeatureAsync(line);
            return line;
        }

        /// <summary>Clears the points and values; with resetTypes also the line type and units.</summary>
        public void Reset(bool resetTypes)
        {
            Point1 = null;
            Point2 = null;
            HasPoint1 = false;
            Distance = 0;
            Azimuth = 0;
            if (resetTypes)
            {
                LineFromType = LineFromTypes.Points;
                LineDistanceType = DistanceTypes.Meters;
                LineAzimuthType = AngularTypes.Degrees;
            }
        }
    }
}
