using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Defense.DistanceAndDirection.Enums;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Defense.DistanceAndDirection.ViewModels
{
    /// <summary>
    /// Range rings around a center point, with radials from the center to the outer ring.
    /// </summary>
    internal class RangeViewModel : DistanceAndDirectionViewModelBase
    {
        private readonly bool _createFeatures;

        /// <summary>With createFeatures, CreateMapElement stores each ring and radial as a feature.</summary>
        public RangeViewModel(bool createFeatures)
        {
            _createFeatures = createFeatures;
        }

        public RingTypes RingType { get; set; } = RingTypes.Fixed;
        public int NumberOfRings { get; set; }
        public int NumberOfRadials { get; set; }
        /// <summary>The fixed spacing of the rings, in LineDistanceType.</summary>
        public double Distance { get; set; }

        /// <summary>
        /// The rings' distances from the center, in LineDistanceType: fixed rings at each multiple of
        /// Distance; origin rings at the listed distances; cumulative rings each the listed distance
        /// beyond the ring before. List entries that are no number are passed over.
        /// </summary>
        internal List<double> GetRingDistances()
        {
            if (RingType == RingTypes.Fixed)
                return Enumerable.Range(1, System.Math.Max(NumberOfRings, 0)).Select(i => i * Distance).ToList();
            var listed = OutputDistanceViewModel.OutputDistanceListItem
                .Select(item => ParseDouble(item.OutputDistance)).Where(d => !double.IsNaN(d)).Take(NumberOfRings);
            var distances = new List<double>();
            foreach (var distance in listed)
                distances.Add(RingType == RingTypes.Cumulative && distances.Count > 0 ? distances[^1] + distance : distance);
            return distances;
        }

        /// <summary>Builds the rings and radials and returns them as one polyline.</summary>
        public async Task<Geometry> CreateMapElement()
        {
            var distances = GetRingDistances();
            var parts = await QueuedTask.Run(() =>
            {
                var geometries = new List<Geometry>();
                foreach (var distance in distances)
                {
                    geometries.Add(GeometryEngine.Instance.GeodesicEllipse(new GeodesicEllipseParameter
                    {
                        Center = Point1.Coordinate2D,
                        LinearUnit = GetLinearUnit(LineDistanceType),
                        OutGeometryType = GeometryType.Polyline,
                        SemiAxis1Length = distance,
                        SemiAxis2Length = distance,
                        VertexCount = CircleViewModel.VertexCount
                    }, Point1.SpatialReference));
                }
                if (distances.Count > 0)
                {
                    double outer = ToMeters(distances.Max());
                    for (int i = 0; i < NumberOfRadials; i++)
                    {
                        geometries.Add(GeometryEngine.Instance.ConstructGeodeticLineFromDistance(GeodeticCurveType.Geodesic, Point1, outer,
                            i * 360.0 / NumberOfRadials, LinearUnit.Meters, CurveDensifyMethod.ByLength, 1000));
                    }
                }
                return geometries;
            });
            if (_createFeatures)
            {
                foreach (var part in parts)
                    await AddFeatureAsync(part);
            }
            return parts.Count == 0 ? null : await QueuedTask.Run(() => GeometryEngine.Instance.Union(parts));
        }
    }
}
