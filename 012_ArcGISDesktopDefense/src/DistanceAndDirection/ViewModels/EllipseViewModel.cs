using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Defense.Common.Enums;
using ArcGIS.Desktop.Defense.DistanceAndDirection.Enums;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Defense.DistanceAndDirection.ViewModels
{
    /// <summary>
    /// A geodesic ellipse around a center point from its axes and the azimuth of its major axis.
    /// </summary>
    internal class EllipseViewModel : DistanceAndDirectionViewModelBase
    {
        public EllipseTypes EllipseType { get; set; } = EllipseTypes.Semi;
        public AngularTypes AzimuthType { get; set; } = AngularTypes.Degrees;
        /// <summary>In LineDistanceType; the semi axis or the full axis (EllipseType).</summary>
        public double MajorAxisDistance { get; set; }
        public double MinorAxisDistance { get; set; }
        /// <summary>In AzimuthType, clockwise from north.</summary>
        public double Azimuth { get; set; }

        public string MajorAxisDistanceString
        {
            get => MajorAxisDistance.ToString();
            set => MajorAxisDistance = ParseDouble(value);
        }

        public string MinorAxisDistanceString
        {
            get => MinorAxisDistance.ToString();
            set => MinorAxisDistance = ParseDouble(value);
        }

        public string AzimuthString
        {
            get => Azimuth.ToString();
            set => Azimuth = ParseDouble(value);
        }

        /// <summary>Builds the ellipse, stores it as a feature and returns it.</summary>
        public async Task<Geometry> CreateMapElement()
        {
            double factor = EllipseType == EllipseTypes.Full ? 0.5 : 1;
            var parameter = new GeodesicEllipseParameter
            {
                Center = Point1.Coordinate2D,
                // The engine's direction: radians counterclockwise from east.
                AxisDirection = (90 - ToDegrees(Azimuth, AzimuthType)) * Math.PI / 180,
                LinearUnit = GetLinearUnit(LineDistanceType),
                OutGeometryType = GeometryType.Polygon,
                SemiAxis1Length = MajorAxisDistance * factor,
                SemiAxis2Length = MinorAxisDistance * factor,
                VertexCount = CircleViewModel.VertexCount
            };
            Geometry ellipse = await QueuedTask.Run(() => GeometryEngine.Instance.GeodesicEllipse(parameter, Point1.SpatialReference));
            await AddFeatureAsync(ellipse);
            return ellipse;
        }
    }
}
