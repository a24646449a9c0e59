using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Defense.Common.Enums;
using ArcGIS.Desktop.Defense.Common.Helpers;
using ArcGIS.Desktop.Defense.Properties;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Defense.DistanceAndDirection.ViewModels
{
    /// <summary>
    /// What the distance-and-direction view models share: the start (or center) point, the distance
    /// unit, unit and angle conversions, and the storing of a built shape as a feature.
    /// </summary>
    internal abstract class DistanceAndDirectionViewModelBase
    {
        internal const string PolylineLayerName = "DistanceAndDirection_Lines";
        internal const string PolygonLayerName = "DistanceAndDirection_Areas";

        public MapPoint Point1 { get; set; }
        public bool HasPoint1 { get; set; }
        public DistanceTypes LineDistanceType { get; set; } = DistanceTypes.Meters;

        internal static LinearUnit GetLinearUnit(DistanceTypes distanceType)
        {
            switch (distanceType)
            {
                case DistanceTypes.Feet: return LinearUnit.Feet;
                case DistanceTypes.Kilometers: return LinearUnit.Kilometers;
                case DistanceTypes.Miles: return LinearUnit.Miles;
                case DistanceTypes.NauticalMiles: return LinearUnit.NauticalMiles;
                case DistanceTypes.Yards: return LinearUnit.Yards;
                default: return LinearUnit.Meters;
            }
        }

        /// <summary>The distance, given in LineDistanceType, in meters.</summary>
        protected double ToMeters(double distance) => GetLinearUnit(LineDistanceType).ConvertToMeters(distance);

        /// <summary>An angle of the unit in degrees (a circle is 360 degrees, 6400 mils, 400 gradians).</summary>
        internal static double ToDegrees(double angle, AngularTypes angularType)
        {
            switch (angularType)
            {
                case AngularTypes.Mils: return angle * 360.0 / 6400.0;
                case AngularTypes.Gradians: return angle * 360.0 / 400.0;
                default: return angle;
            }
        }

        internal static double ParseDouble(string text) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double value) ? value : double.NaN;

        /// <summary>The point reached from the start point along the azimuth (degrees from north) over the distance in meters.</summary>
        protected static MapPoint MovePoint(MapPoint point, double meters, double azimuth) =>
            GeometryEngine.Instance.GeodeticMove(new[] { point }, point.SpatialReference, meters, LinearUnit.Meters, azimuth, GeodeticCurveType.Geodesic)[0];

        /// <summary>
        /// Stores the shape as a feature of the part's line or area layer in the active map, made in the
        /// project's default geodatabase when the map has none.
        /// </summary>
        protected static async Task AddFeatureAsync(Geometry geometry)
        {
            bool isPolygon = geometry is Polygon;
            string layerName = isPolygon ? PolygonLayerName : PolylineLayerName;
            var layer = await QueuedTask.Run(() =>
            {
                var map = MapView.Active?.Map;
                var featureLayer = map?.GetLayersAsFlattenedList().OfType<FeatureLayer>().FirstOrDefault(l => l.Name == layerName)
                    ?? FeatureClassHelper.CreateFeatureLayerFromPath(Project.Current.DefaultGeodatabasePath, "", layerName, isPolygon ? "POLYGON" : "POLYLINE", false);
                if (map?.SpatialReference != null)
                    geometry = GeometryEngine.Instance.Project(geometry, map.SpatialReference);
                return featureLayer;
            });
            if (layer == null)
                throw new Exception(Resources.ErrorFeatureClassNotFound);
            if (await FeatureClassHelper.AddFeaturesOnLayer(layer, geometry, new Dictionary<string, object>()) < 0)
                throw new Exception(Resources.ErrorFailedToAddFeature);
        }
    }
}
